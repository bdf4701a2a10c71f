/*
 * One-time treasure. It is shown in the shop until bought, and buying it runs GetDropItem, which
 * sets Purchased and hides it from later shop layouts.
 */
using UnityEngine;

public class TreasureItem : Item {

	[HideInInspector] public bool	Purchased;

	public	Sprite	DropItemSprite;

	/* Item component */
	public override void SuccessPurchase() {
		// Buying a treasure goes through the same path as getting it as a drop, with slot 0.
		GetDropItem(0);
	}

	//canbuy or not check
	public override bool CanDisplayItem(REPLACE_TYPE repType) {
		switch (repType) {
		case REPLACE_TYPE.SHOP :
		case REPLACE_TYPE.REPLACE_SHOP :
			// The item shows only if it is not yet owned and is not marked CANNOT_BUY.
			if(!Purchased && PurchaseType != PURCHASE_TYPE.CANNOT_BUY) {
				return true;
			}
			return false;

		case REPLACE_TYPE.MINI_SHOP :
		case REPLACE_TYPE.EQUIP_SKILL :
		case REPLACE_TYPE.SKILL_LIST :
		case REPLACE_TYPE.PAINTING :
		case REPLACE_TYPE.BATTLE_ICON :
		default :
			return false;
		}
	}

	protected override void GetDropItem(int slot) {
		Debug.Log("got item : " + name);

		// Set on both purchase and drop, so either way of getting the item removes it from the
		// shop.
		Purchased = true;

		//getting a painting piece unlocks the achievement
		if(ItemType == ITEM_TYPE.PAINTING_PIECE) {
			// Painting pieces additionally mark a fixed entry in the achievement list.
			transform.root.FindChild("Menu/Achieve/AchieveList/308").GetComponent<AchiList>().Achieved();
		}
	}

	protected override void SetFontColor() {
		Color fontColor = new Color(0.7f , 0.3f , 0.94f);

		transform.FindChild("Name/JP0").GetComponent<TextMesh>().color = fontColor;
		transform.FindChild("Name/EN0").GetComponent<TextMesh>().color = fontColor;
	}

	//white texture to image
	void SetDropItemSprite(GameObject drop) {
		if(drop.transform.FindChild("1")) {
			drop.transform.FindChild("1").GetComponent<SpriteRenderer>().sprite = DropItemSprite;
		}
	}
}
