/*
 * Prices supporting items from the player's level on every CanDisplayItem call. An item is shown
 * only in the shop, and only while Effects is 0, and a purchase sets Effects to 100.
 */
using UnityEngine;

public class SupportItem : Item {

	[HideInInspector] public int	Effects;
	public	STATUS_TYPE	ItemStatus = STATUS_TYPE.COIN_UP;

	/* Item component */
	//Price Adjustment
	void ControlPrice() {
		switch (ItemStatus) {
		case STATUS_TYPE.POTION1 :
			// All price formulas use integer division. At Level 10, POTION1 costs 10*1/5+1 = 3 and
			// COIN_UP costs 1000/177+4 = 5+4 = 9.
			Price = scrMain.Level * 1 / 5 + 1;
			break;
		case STATUS_TYPE.POTION2 :
			Price = scrMain.Level * 1 / 2 + 3;
			break;
		case STATUS_TYPE.POTION3 :
			Price = scrMain.Level * 10 / 9 + 5;
			break;

		case STATUS_TYPE.LIFE_PIECE :
			Price = scrMain.Level * 10 / 13 + 2;
			break;

		case STATUS_TYPE.COIN_UP :
			Price = scrMain.Level * 100 / 177 + 4;
			break;
		case STATUS_TYPE.EXP_UP :
			Price = scrMain.Level * 10 / 27 + 13;
			break;

		case STATUS_TYPE.DROP_PLUS1 :
			Price = scrMain.Level * 1 / 3 + 11;
			break;
		case STATUS_TYPE.DROP_PLUS2 :
			Price = scrMain.Level * 1 / 2 + 19;
			break;
		case STATUS_TYPE.DROP_PLUS3 :
			Price = scrMain.Level * 10 / 13 + 27;
			break;
		default :
			break;
		}
	}

	//canbuy or not check
	public override bool CanDisplayItem(REPLACE_TYPE repType) {
		// The price is recomputed before every visibility check, so it follows the current level
		// each time the list is laid out.
		ControlPrice();
		switch (repType) {
		case REPLACE_TYPE.SHOP :
		case REPLACE_TYPE.REPLACE_SHOP :		//amount limited by Effects
			if(PurchaseType == PURCHASE_TYPE.CANNOT_BUY) {
				return false;
			}
			// While Effects is above 0, the item stays out of the shop.
			if(Effects > 0) {
				return false;
			}
			return true;

		case REPLACE_TYPE.MINI_SHOP :
		case REPLACE_TYPE.EQUIP_SKILL :
		case REPLACE_TYPE.SKILL_LIST :
		case REPLACE_TYPE.PAINTING :
		case REPLACE_TYPE.BATTLE_ICON :
		default :
			return false;
		}
	}

	public override void SuccessPurchase() {
		Effects = 100;
	}

	protected override void SetFontColor() {
		Color fontColor = new Color(0.7f , 0.3f , 0.94f);

		transform.FindChild("Name/JP0").GetComponent<TextMesh>().color = fontColor;
		transform.FindChild("Name/EN0").GetComponent<TextMesh>().color = fontColor;
	}
}
