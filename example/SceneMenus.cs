// The menus' part of the scene: the shop window with its purchase dialog, the skill set, attack list and
// gallery screens, and the ITEM list with the items that the code names, lists, sells or drops.
using System;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The purchase dialog sits inside the shop window.
	/// </summary>
	const string ShopPath = "UICameraPos/UI/Shop", PurchasePath = ShopPath + "/PurchaseDialog";

	static void MenuScreens()
	{
		Add("UICameraPos/UI/Blind");
		Add("UICameraPos/UI/InfoPos/CenterPos");
		// The shop window is hidden before its children are added; ShopWindow, and DialogShop on
		// its dialog, come last, once every part under them exists.
		Add(ShopPath).SetActive(false);
		Add(ShopPath + "/ShopTitle/Char/particle", typeof(ParticleSystemRenderer));
		// The shop's buttons, among them the three slots and the back button of SetSkillDialog,
		// each get a BoxCollider2D.
		foreach (string n in new[] { "Exit", "Back(Shop)", "SetSkillDialog/0", "SetSkillDialog/1", "SetSkillDialog/2", "SetSkillDialog/Back(SkillDialog)" })
			Add(ShopPath + "/" + n, typeof(BoxCollider2D));
		foreach (string n in new[] { "CoinPos", "CandyPos", "LevelPos" }) Add(ShopPath + "/" + n);
		Add(ShopPath + "/SetSkillDialog", typeof(SetSkillDialog));
		Add(ShopPath + "/SetSkillDialog/HowTo/Message", typeof(TextMesh));
		Add(PurchasePath).SetActive(false);
		// Success and Failure each hold a JP and an EN child and start hidden.
		foreach (string n in new[] { "Success", "Failure" }) {
			Add(PurchasePath + "/" + n + "/JP");
			Add(PurchasePath + "/" + n + "/EN");
			Add(PurchasePath + "/" + n).SetActive(false);
		}
		Add(PurchasePath + "/Notice/BG1/0", typeof(Animation));
		Add(PurchasePath + "/Notice/BG2/0", typeof(Animation));
		Add(PurchasePath + "/OK", typeof(BoxCollider2D), typeof(Animation));
		Add(PurchasePath + "/Cancel", typeof(BoxCollider2D), typeof(Animation));
		Add(PurchasePath, typeof(DialogShop));
		Add(ShopPath, typeof(ShopWindow));

		string ss = "UICameraPos/UI/SetSkill";
		Add(ss).SetActive(false);
		foreach (string n in new[] { "Cursor", "DestCursor", "HowTo" }) Add(ss + "/" + n);
		for (int i = 0; i < 3; i++) {
			// Three slots tagged Item at x = i × 0.8 − 0.8, that is −0.8, 0 and 0.8, and 1.5 up;
			// Detach sits 1.5 down.
			GameObject slot = Add(ss + "/" + i, typeof(BoxCollider2D), typeof(EquipSkillIcon));
			slot.tag = "Item";
			slot.transform.localPosition = new Vector3(i * 0.8f - 0.8f, 1.5f, 0);
		}
		Add(ss + "/Detach").transform.localPosition = new Vector3(0, -1.5f, 0);
		Add(ss + "/Back(SetSkill)", typeof(BoxCollider2D));
		Add(ss + "/HowTo/Message", typeof(TextMesh));
		// SetSkill is added once its slots, cursors and buttons exist, as AttackList and Treasure
		// are below.
		Add(ss, typeof(SetSkill));
		string al = "UICameraPos/UI/AttackList";
		Add(al).SetActive(false);
		Add(al + "/Char/particle", typeof(ParticleSystemRenderer));
		Add(al + "/Back(AttackList)", typeof(BoxCollider2D));
		Add(al + "/HowTo/Message", typeof(TextMesh));
		Add(al + "/HowTo/Pict/Skill");
		Add(al, typeof(AttackList));
		string tr = "UICameraPos/UI/Treasure";
		Add(tr).SetActive(false);
		Add(tr + "/Toggle/1", typeof(Animator));
		Add(tr + "/Zukin/1", typeof(Animator));
		Add(tr + "/Info/Text1", typeof(TextMesh));
		Add(tr + "/Info/Text2", typeof(TextMesh));
		Add(tr + "/Back(Treasure)", typeof(BoxCollider2D));
		Add(tr, typeof(Treasure));
		Add("ITEM/Guide/Mine/1", typeof(Animator));
	}

	// The support items in the order of their statuses.
	static readonly STATUS_TYPE[] Supports = { STATUS_TYPE.POTION1, STATUS_TYPE.POTION2, STATUS_TYPE.POTION3, STATUS_TYPE.LIFE_PIECE,
		STATUS_TYPE.COIN_UP, STATUS_TYPE.EXP_UP, STATUS_TYPE.DROP_PLUS1, STATUS_TYPE.DROP_PLUS2, STATUS_TYPE.DROP_PLUS3 };

	static void Items()
	{
		// ITEM must already carry an ItemManager before this runs.
		ItemManager im = Root.transform.FindChild("ITEM").GetComponent<ItemManager>();
		im.ItemBG = new[] { Blank("ItemBG0"), Blank("ItemBG1") };
		im.ItemIcon = new[] { Blank("ItemIcon0"), Blank("ItemIcon1") };
		// Skills by id: 0000 the single attack, 0001 the multi attack, 0050 to 0052 three skills
		// with CmdContinuous; all fire ShotBase, so they share one shot prefab.
		Skill("0000", ITEM_TYPE.ATTACK_SINGLE, typeof(CommandBase), typeof(ShotBase));
		Skill("0001", ITEM_TYPE.ATTACK_MULTI, typeof(CommandMultiSame), typeof(ShotBase));
		foreach (string id in new[] { "0050", "0051", "0052" }) Skill(id, ITEM_TYPE.SKILL, typeof(CmdContinuous), typeof(ShotBase));
		// The four painting pieces 1000 to 1003 are kept in order and handed to the painting 2100.
		var pieces = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			TreasureItem t = AddItem("100" + i, typeof(TreasureItem)).GetComponent<TreasureItem>();
			t.ItemType = ITEM_TYPE.PAINTING_PIECE;
			Add("ITEM/100" + i + "/Icon/Piece");
			pieces[i] = t.gameObject;
		}
		// Ten town items, 1500 to 1509.
		for (int i = 0; i < 10; i++) AddItem("150" + i, typeof(TownItem));
		for (int i = 0; i < 9; i++) {
			SupportItem s = AddItem("170" + i, typeof(SupportItem)).GetComponent<SupportItem>();
			s.ItemType = ITEM_TYPE.STATUS_UP;
			s.PurchaseType = PURCHASE_TYPE.CANDY;
			s.ItemStatus = Supports[i];
		}
		MoneyItem candy = AddItem("1900", typeof(MoneyItem)).GetComponent<MoneyItem>();
		candy.PurchaseType = PURCHASE_TYPE.MONEY;
		PaintingItem painting = AddItem("2100", typeof(PaintingItem)).GetComponent<PaintingItem>();
		painting.Pieces = pieces;
		foreach (string n in new[] { "Name", "Pieces", "Icon/Wanted" }) Add("ITEM/2100/" + n);
		Add("ITEM/2100/Progress/Current", typeof(DrawNumber));
		Add("ITEM/2100/Progress/Total", typeof(DrawNumber));
		// 2200 to 2202 take these consume types by index: coin, exp, candy.
		ITEM_TYPE[] scribble = { ITEM_TYPE.CONSUME_COIN, ITEM_TYPE.CONSUME_EXP, ITEM_TYPE.CONSUME_CANDY };
		for (int i = 0; i < 3; i++) AddItem("220" + i, typeof(TempItem)).GetComponent<TempItem>().ItemType = scribble[i];
	}

	// An item of the ITEM list with the parts that lists, dialogs and the price tag show.
	public static GameObject AddItem(string id, Type kind)
	{
		string p = "ITEM/" + id;
		// Every item gets a BoxCollider2D and the Item tag, as the skill slots do.
		GameObject g = Add(p, typeof(BoxCollider2D), kind);
		g.tag = "Item";
		// Utility.SetSkillIcon copies the Icon child of an equipped skill's item into its slot.
		foreach (string n in new[] { "Icon", "BGframe", "Info" }) Add(p + "/" + n);
		Add(p + "/BG", typeof(SpriteRenderer));
		Add(p + "/Mark", typeof(SpriteRenderer));
		// Both names show the id.
		Add(p + "/Name/JP0", typeof(TextMesh)).GetComponent<TextMesh>().text = id;
		Add(p + "/Name/EN0", typeof(TextMesh)).GetComponent<TextMesh>().text = id;
		Add(p + "/Price", typeof(DrawNumber));
		Add(p + "/Price/Icon", typeof(Animator));
		Add(p + "/Price/BG");
		return g;
	}

	// A skill or attack of the ITEM list, bought with coin, its command firing shots of a kind.
	public static CommandBase Skill(string id, ITEM_TYPE type, Type cmd, Type shot)
	{
		string p = "ITEM/" + id;
		SkillItem item = AddItem(id, typeof(SkillItem)).GetComponent<SkillItem>();
		item.ItemType = type;
		Add(p + "/NeedLevel", typeof(DrawNumber));
		Add(p + "/NeedLevel/JP0");
		Add(p + "/NeedLevel/EN0");
		Add(p + "/Level", typeof(DrawNumber));
		// The exp gauge is made in place, not as a prefab.
		Gauge<SkillExpGauge>(p + "/Level/ExpGauge");
		// The command is built as an enemy's is, under the item's own path.
		return Command(p + "/Command", cmd, shot);
	}
}
