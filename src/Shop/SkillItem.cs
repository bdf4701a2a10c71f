/*
 * Skill items carry a Purchased flag, a Level and a required NeedLevel. CanDisplayItem decides
 * which list views show an item, based on its purchase state, its NeedItem prerequisite and the
 * equipped-skill names in main.EquipSkill. The Format overrides switch child objects on or off for
 * the shop, info, skill-list and battle layouts. EquipSkill, MakeEquipIcon and DetachSkill keep a
 * single EquipIcon child in step with main.EquipSkill and set main.ReserveSave so the change is
 * saved.
 */
using UnityEngine;

public class SkillItem : Item {

	[HideInInspector] public bool	Purchased;
	[HideInInspector] public int	Level = 1;

	public int	NeedLevel = 1;

	/* Item component */
	//initialize sprite
	void Start() {
		// Index 0 of ItemBG and ItemIcon is used for STATUS_UP and index 1 for ATTACK_MULTI. Other
		// types keep their prefab sprites.
		if(ItemType == ITEM_TYPE.STATUS_UP) {
			(transform.FindChild("BG")  ).GetComponent<SpriteRenderer>().sprite = transform.root.FindChild("ITEM").GetComponent<ItemManager>().ItemBG[0];
			(transform.FindChild("Mark")).GetComponent<SpriteRenderer>().sprite = transform.root.FindChild("ITEM").GetComponent<ItemManager>().ItemIcon[0];
		} else if(ItemType == ITEM_TYPE.ATTACK_MULTI) {
			(transform.FindChild("BG")  ).GetComponent<SpriteRenderer>().sprite = transform.root.FindChild("ITEM").GetComponent<ItemManager>().ItemBG[1];
			(transform.FindChild("Mark")).GetComponent<SpriteRenderer>().sprite = transform.root.FindChild("ITEM").GetComponent<ItemManager>().ItemIcon[1];
		}
	}

	public override bool CanDisplayItem(REPLACE_TYPE repType) {
		switch(repType) {
		case REPLACE_TYPE.SHOP :
		case REPLACE_TYPE.REPLACE_SHOP :
			// The shop shows a skill only if it can be bought, is not yet bought, and has either
			// no NeedItem or a NeedItem whose SkillItem is already bought. Buying it sets
			// Purchased, which removes it from the shop on the next Replace.
			if(PurchaseType == PURCHASE_TYPE.CANNOT_BUY) {
				return false;
			}
			if(!Purchased) {
				if(!NeedItem || (NeedItem && NeedItem.GetComponent<SkillItem>().Purchased)) {
					return true;
				}
			}
			return false;

		case REPLACE_TYPE.SKILL_LIST :
			if(Purchased) {
				return true;
			}
			return false;

		// Only bought items of type SKILL can be equipped.
		case REPLACE_TYPE.EQUIP_SKILL :
			if(ItemType == ITEM_TYPE.SKILL && Purchased) {
				return true;
			}
			return false;

		case REPLACE_TYPE.BATTLE_ICON :
			// A bought passive item (STATUS_UP or ATTACK_MULTI) always gets a battle icon.
			if(ItemType == ITEM_TYPE.STATUS_UP || ItemType == ITEM_TYPE.ATTACK_MULTI) {
				if(Purchased) {
					return true;
				}
			}

			main scrMain = transform.root.GetComponent<main>();
			// A SKILL gets a battle icon only if its object name matches an entry in
			// main.EquipSkill.
			if(ItemType == ITEM_TYPE.SKILL) {
				for(int i = 0 ; i < scrMain.EquipSkill.Length ; i++) {
					if(name == scrMain.EquipSkill[i]) {
						return true;
					}
				}
			}
			return false;

		// MINI_SHOP and PAINTING fall here, so skill items never appear in the mini shop.
		default :
			return false;
		}
	}

	protected override void FormatShopInfo() {
		//call base.FormatShopInfo()
		base.FormatShopInfo();

		//popup NeedLevel
		Transform needLevelLabel = transform.FindChild("NeedLevel");
		needLevelLabel.gameObject.SetActive(true);
		// Shows NeedLevel as number sprites on top of the base shop layout.
		needLevelLabel.GetComponent<DrawNumber>().DrawNumSprite(NeedLevel);

		//only the NeedLevel label of the current language visible
		if(scrMain.Japanese) {
			transform.FindChild("NeedLevel/JP0").gameObject.SetActive(true);
			transform.FindChild("NeedLevel/EN0").gameObject.SetActive(false);
		} else {
			transform.FindChild("NeedLevel/JP0").gameObject.SetActive(false);
			transform.FindChild("NeedLevel/EN0").gameObject.SetActive(true);
		}
	}

	protected override void FormatItemInfo() {
		//call base.FormatItemInfo()
		base.FormatItemInfo();

		//required when skill
		if(transform.FindChild("EquipIcon")) {
			transform.FindChild("EquipIcon").gameObject.SetActive(true);
		}

		//level, exp visible
		Transform skillLevelGauge = transform.FindChild("Level");
		skillLevelGauge.gameObject.SetActive(true);
		skillLevelGauge.FindChild("ExpGauge").GetComponent<SkillExpGauge>().RedrawGauge();
	}

	protected override void FormatSkill() {
		//EquipIcon visible
		if(transform.FindChild("EquipIcon")) {
			transform.FindChild("EquipIcon").gameObject.SetActive(true);
		}

		//level, exp visible
		Transform skillLevelGauge = transform.FindChild("Level");
		skillLevelGauge.gameObject.SetActive(true);
		skillLevelGauge.FindChild("ExpGauge").GetComponent<SkillExpGauge>().RedrawGauge();

		//Mark invisible
		transform.FindChild("Mark").gameObject.SetActive(false);
	}

	protected override void FormatBattleIcon() {
		//bg&mark invisible
		transform.FindChild("Mark").gameObject.SetActive(false);
		transform.FindChild("BG").gameObject.SetActive(false);

		//command visible
		transform.FindChild("Command").gameObject.SetActive(true);
	}

	public void EquipSkill(int slotNo) {
		// Fills in PriceTag and scrMain if they are unset, so equipping works even if the item has
		// not set them yet.
		if(!PriceTag) {
			PriceTag = transform.FindChild("Price").gameObject;
		}
		if(!scrMain) {
			scrMain = transform.root.GetComponent<main>();
		}
		MakeEquipIcon(slotNo);
		// The slot stores the object's name. The BATTLE_ICON check in CanDisplayItem compares
		// against that name.
		scrMain.EquipSkill[slotNo] = name;
		main.ReserveSave = true;
	}

	public void MakeEquipIcon(int slotNo) {
		// Removes any existing icon first, so the item ends up with a single icon for its current
		// slot.
		if(transform.FindChild("EquipIcon")) {
			Debug.Log("already exist. destroy EquipIcon");
			Destroy(transform.FindChild("EquipIcon").gameObject);
		}

		// The prefab is picked by slot, so slot 0 loads "Item/EquipIcon0". Its own local position
		// is kept after reparenting.
		GameObject EquipIcon = (GameObject)Instantiate(Resources.Load("Item/EquipIcon" + slotNo));
		EquipIcon.name = "EquipIcon";
		Vector3 instPos = EquipIcon.transform.localPosition;
		EquipIcon.transform.parent = transform;
		EquipIcon.transform.localPosition = instPos;
	}

	public void DetachSkill(int slotNo) {
		Destroy(transform.FindChild("EquipIcon").gameObject);
		// Clearing the slot with an empty string makes the BATTLE_ICON check stop matching this
		// skill.
		scrMain.EquipSkill[slotNo] = string.Empty;
		main.ReserveSave = true;
	}

	public override void SuccessPurchase() {
		Purchased = true;
	}

	protected override void SetFontColor() {
		Color fontColor = new Color();
		// Passive items and skills get different name colors. Any other type keeps the default new
		// Color().
		if(ItemType == ITEM_TYPE.STATUS_UP || ItemType == ITEM_TYPE.ATTACK_MULTI) {
			fontColor = new Color(0 , 0.35f , 0.02f);
		} else if(ItemType == ITEM_TYPE.SKILL) {
			fontColor = new Color(0.03f , 0.28f , 0.89f);
		}

		transform.FindChild("Name/JP0").GetComponent<TextMesh>().color = fontColor;
		transform.FindChild("Name/EN0").GetComponent<TextMesh>().color = fontColor;
	}
}
