using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The shop on the map, its purchase dialog and the store, and the skill, attack and gallery screens of the menu.
public class ShopTests
{
	const string Window = "UICameraPos/UI/Shop", Dialog = Window + "/PurchaseDialog", MenuList = "UICameraPos/UI/Map/MenuList";

	// The game launched and on the map of world 1, with its shopkeeper, the shop window, the menu's screens and
	// the skills 0000 (coin), 0002 (coin, 100), 0003 (candy, 3) and 0004 (coin, 100, level 5); `more` adds items.
	static GameObject Map(Action more = null, Action prefs = null)
	{
		GameObject root = Launch.Title(null, () => {
			Scene.Add("Game/Map", typeof(Map));
			Scene.Add("Game/Map/World/1", typeof(World)).GetComponent<World>().MissionNum = 2;
			Scene.Add("Game/Map/World/1/Field");
			Scene.Add("Game/Map/MyChar", typeof(MapMyChar));
			Scene.Add("Game/Map/MyChar/1", typeof(Animator));
			Scene.Add("Game/Map/Shop", typeof(Shop), typeof(BoxCollider2D));
			Scene.Add("Game/Map/Shop/1", typeof(Animator));
			Scene.Add("Game/Map/Flag");
			Scene.Add("Game/Event", typeof(MapEvent));
			Scene.Add("GameCameraPos", typeof(GameCameraMap), typeof(Animation));
			Scene.Add("UICameraPos/UI/Map", typeof(MapStatus));
			foreach (string n in new[] { "MapInfo/WorldName/World", "Zoom/Zoom", "Zoom/BG/Top", "Zoom/BG/Bottom" }) Scene.Add("UICameraPos/UI/Map/" + n);
			Scene.Add("UICameraPos/UI/Map/MapInfo/WorldName/Num", typeof(DrawNumber));
			Scene.Add("UICameraPos/UI/Map/Zoom/BG", typeof(BoxCollider2D), typeof(MapZoom));
			Scene.Add("UICameraPos/UI/Map/Menu/MyCharMenu", typeof(Animator), typeof(BoxCollider2D));
			Scene.Add(MenuList, typeof(MyCharMenu));
			foreach (string n in new[] { "SkillSet", "AttackList", "WorldMap", "Treasure" }) Scene.Add(MenuList + "/" + n, typeof(BoxCollider2D));
			Scene.Add(MenuList + "/WorldMap/Hatena");
			Scene.Add(MenuList + "/Treasure/Hatena");
			Scene.Add("UICameraPos/UI/Blind");
			Scene.Add("UICameraPos/UI/InfoPos/CenterPos");

			Scene.Add(Window).SetActive(false);
			Scene.Add(Window + "/ShopTitle/Char/particle", typeof(ParticleSystemRenderer));
			foreach (string n in new[] { "Exit", "Back(Shop)", "SetSkillDialog/0", "SetSkillDialog/1", "SetSkillDialog/2", "SetSkillDialog/Back(SkillDialog)" })
				Scene.Add(Window + "/" + n, typeof(BoxCollider2D));
			foreach (string n in new[] { "CoinPos", "CandyPos", "LevelPos" }) Scene.Add(Window + "/" + n);
			Scene.Add(Window + "/SetSkillDialog", typeof(SetSkillDialog));
			Scene.Add(Window + "/SetSkillDialog/HowTo/Message", typeof(TextMesh));
			Scene.Add(Dialog).SetActive(false);
			foreach (string n in new[] { "Success", "Failure" }) {
				Scene.Add(Dialog + "/" + n + "/JP");
				Scene.Add(Dialog + "/" + n + "/EN");
				Scene.Add(Dialog + "/" + n).SetActive(false);
			}
			Scene.Add(Dialog + "/Notice/BG1/0", typeof(Animation));
			Scene.Add(Dialog + "/Notice/BG2/0", typeof(Animation));
			Scene.Add(Dialog + "/OK", typeof(BoxCollider2D), typeof(Animation));
			Scene.Add(Dialog + "/Cancel", typeof(BoxCollider2D), typeof(Animation));
			Scene.Add(Dialog, typeof(DialogShop));
			Scene.Add(Window, typeof(ShopWindow));
			foreach (string n in new[] { "ThankYouPurchase", "ShortCash", "NothingLarge" }) Scene.Prefab("System/" + n);
			Scene.Prefab("Item/BuyShop");
			Scene.Add("Item/BuyShop/Message/Message", typeof(TextMesh));

			string ss = "UICameraPos/UI/SetSkill";
			Scene.Add(ss).SetActive(false);
			foreach (string n in new[] { "Cursor", "DestCursor", "HowTo" }) Scene.Add(ss + "/" + n);
			for (int i = 0; i < 3; i++) {
				GameObject slot = Scene.Add(ss + "/" + i, typeof(BoxCollider2D), typeof(EquipSkillIcon));
				slot.tag = "Item";
				slot.transform.localPosition = new Vector3(i * 0.8f - 0.8f, 1.5f, 0);
			}
			Scene.Add(ss + "/Detach").transform.localPosition = new Vector3(0, -1.5f, 0);
			Scene.Add(ss + "/Back(SetSkill)", typeof(BoxCollider2D));
			Scene.Add(ss + "/HowTo/Message", typeof(TextMesh));
			Scene.Add(ss, typeof(SetSkill));
			string al = "UICameraPos/UI/AttackList";
			Scene.Add(al).SetActive(false);
			Scene.Add(al + "/Char/particle", typeof(ParticleSystemRenderer));
			Scene.Add(al + "/Back(AttackList)", typeof(BoxCollider2D));
			Scene.Add(al + "/HowTo/Message", typeof(TextMesh));
			Scene.Add(al + "/HowTo/Pict/Skill");
			Scene.Add(al, typeof(AttackList));
			string tr = "UICameraPos/UI/Treasure";
			Scene.Add(tr).SetActive(false);
			Scene.Add(tr + "/Toggle/1", typeof(Animator));
			Scene.Add(tr + "/Zukin/1", typeof(Animator));
			Scene.Add(tr + "/Info/Text1", typeof(TextMesh));
			Scene.Add(tr + "/Info/Text2", typeof(TextMesh));
			Scene.Add(tr + "/Back(Treasure)", typeof(BoxCollider2D));
			Scene.Add(tr, typeof(Treasure));
			Scene.Add("ITEM/Guide/Mine/1", typeof(Animator));
			Scene.AddAchievement("222");

			Skill("0000", PURCHASE_TYPE.COIN, 1);
			Skill("0002", PURCHASE_TYPE.COIN, 1);
			Skill("0003", PURCHASE_TYPE.CANDY, 1).Price = 3;
			Skill("0004", PURCHASE_TYPE.COIN, 5);
			if (more != null) more();
			foreach (Transform t in Scene.Root.transform.FindChild("ITEM")) {
				if (!t.GetComponent<Item>()) continue;
				Scene.Add("ITEM/" + t.name + "/Price", typeof(DrawNumber));
				Scene.Add("ITEM/" + t.name + "/Price/Icon", typeof(Animator));
				Scene.Add("ITEM/" + t.name + "/Price/BG");
			}
			if (prefs != null) prefs();
		});
		root.GetComponent<main>().isTutorialDone = true;
		Find("Game/Map/World/1").GetComponent<World>().MissionObj = new GameObject[0];
		Launch.Get<Map>("Game/Map").StartMap(MYCHAR_START_POS.STAY, true);
		Engine.Run(1);
		return root;
	}

	static SkillItem Skill(string id, PURCHASE_TYPE pay, int needLevel)
	{
		SkillItem s = Scene.AddItem(id, typeof(SkillItem)).GetComponent<SkillItem>();
		s.PurchaseType = pay;
		s.NeedLevel = needLevel;
		string p = "ITEM/" + id;
		Scene.Add(p + "/NeedLevel", typeof(DrawNumber));
		Scene.Add(p + "/NeedLevel/JP0");
		Scene.Add(p + "/NeedLevel/EN0");
		Scene.Add(p + "/Level", typeof(DrawNumber));
		Scene.Add(p + "/Level/ExpGauge/FG", typeof(SpriteRenderer));
		Scene.Add(p + "/Level/ExpGauge/Black", typeof(SpriteRenderer), typeof(Animator));
		Scene.Add(p + "/Level/ExpGauge", typeof(SkillExpGauge));
		return s;
	}

	static TreasureItem Piece(string id)
	{
		TreasureItem t = Scene.AddItem(id, typeof(TreasureItem)).GetComponent<TreasureItem>();
		t.ItemType = ITEM_TYPE.PAINTING_PIECE;
		Scene.Add("ITEM/" + id + "/Icon/Piece");
		return t;
	}

	static PaintingItem Painting(string id, int world, params string[] pieces)
	{
		PaintingItem p = Scene.AddItem(id, typeof(PaintingItem)).GetComponent<PaintingItem>();
		p.GetWorldNum = world;
		p.Pieces = new GameObject[pieces.Length];
		for (int i = 0; i < pieces.Length; i++) p.Pieces[i] = Piece(pieces[i]).gameObject;
		foreach (string n in new[] { "Name", "Pieces", "Icon/Wanted" }) Scene.Add("ITEM/" + id + "/" + n);
		Scene.Add("ITEM/" + id + "/Progress/Current", typeof(DrawNumber));
		Scene.Add("ITEM/" + id + "/Progress/Total", typeof(DrawNumber));
		return p;
	}

	static Transform Find(string path) { return Scene.Root.transform.FindChild(path); }
	static bool Active(string path) { return Find(path).gameObject.activeSelf; }

	static List<string> Names(string path)
	{
		var names = new List<string>();
		foreach (Transform t in Find(path)) names.Add(t.name);
		return names;
	}

	static void Menu(string entry)
	{
		Scene.Tap("UICameraPos/UI/Map/Menu/MyCharMenu");
		Scene.Tap(MenuList + "/" + entry);
		Engine.Run(1);
	}

	// tap the item in the open shop and OK it
	static void Buy(string item)
	{
		Scene.Tap("ITEM/" + item);
		Scene.Tap(Dialog + "/OK");
		Engine.Run(2);
	}

	// select an object with a tap, then drag it onto another
	static void Drag(string from, string to)
	{
		Scene.Tap(from);
		Camera cam = Launch.Get<Camera>("UICameraPos/UICamera");
		Vector3 a = cam.WorldToScreenPoint(Find(from).position), b = cam.WorldToScreenPoint(Find(to).position);
		Input.Press(a);
		Engine.Frame();
		for (int k = 1; k <= 10; k++) {
			Input.Move(a + (b - a) * (k / 10f));
			Engine.Frame();
		}
		Input.Release();
		Engine.Run(1);
	}

	// job 1: the shopkeeper's shop sells a skill for coin, the skill goes to a slot, and leaving the shop saves
	[Fact]
	public void BuyingASkillWithCoinEquipsItAndLeavingTheShopSaves()
	{
		GameObject root = Map(() => Scene.AddAchievement("300").GetComponent<AchiList>().GoalText = "0002");
		main m = root.GetComponent<main>();
		m.Coin = 150;
		string saved = PlayerPrefs.GetString("data");
		Scene.Tap("Game/Map/Shop");
		Assert.True(Active(Window) && Active("ITEM/0002"));
		Assert.False(Active("UICameraPos/UI/Map"));

		Buy("0002");
		Assert.True(Active(Window + "/SetSkillDialog"));
		Scene.Tap(Window + "/SetSkillDialog/1");
		Engine.Run(2);
		Assert.Equal(50, m.Coin);
		Assert.True(Launch.Get<SkillItem>("ITEM/0002").Purchased);
		Assert.Equal(new[] { "", "0002", "" }, m.EquipSkill);
		Assert.NotNull(Find("ITEM/0002/EquipIcon"));
		Assert.True(Launch.Get<AchiList>("Menu/Achieve/AchieveList/300").isAchieve);
		Assert.False(Active(Dialog) || Active("ITEM/0002"));
		Assert.Equal(saved, PlayerPrefs.GetString("data"));

		Scene.Tap(Window + "/Exit");
		Engine.Run(1);
		Assert.False(Active(Window));
		Assert.True(Active("UICameraPos/UI/Map"));
		Assert.False(main.ReserveSave);
		Assert.NotEqual(saved, PlayerPrefs.GetString("data"));
		Assert.Empty(Engine.Errors);
	}

	// job 1: short of coin, candy or level, OK only pops a notice (the sixth time a larger one) and Cancel leaves it unbought
	[Theory]
	[InlineData("0002", 99, 0, 1, Window + "/CoinPos")]
	[InlineData("0003", 500, 2, 1, Window + "/CandyPos")]
	[InlineData("0004", 500, 0, 4, "UICameraPos/UI/PurchasePos/0004(Clone)/NeedLevel")]
	public void PurchaseIsRefusedWhenShortOfCoinCandyOrLevel(string item, int coin, int candy, int level, string notice)
	{
		GameObject root = Map();
		main m = root.GetComponent<main>();
		SoomStoreMain store = Launch.Get<SoomStoreMain>("System");
		m.Coin = coin;
		m.Level = level;
		store.GiftCandy(candy);
		Scene.Tap("Game/Map/Shop");
		Buy(item);
		for (int i = 1; i < 6; i++) {
			Assert.Equal(i, Names(notice).FindAll(n => n == "ShortCash(Clone)").Count);
			Scene.Tap(Dialog + "/OK");
			Engine.Run(2);
		}
		Assert.Contains("NothingLarge(Clone)", Names(notice));
		Assert.True(Active(Dialog));

		Scene.Tap(Dialog + "/Cancel");
		Engine.Run(1);
		Assert.False(Active(Dialog));
		Assert.Equal(coin, m.Coin);
		Assert.Equal(candy, store.GetCandyCurrency());
		Assert.False(Launch.Get<SkillItem>("ITEM/" + item).Purchased);
		Assert.True(Active("ITEM/" + item));
		Assert.Empty(Engine.Errors);
	}

	// job 1: candy pays for a support item (its effect starts), coin for a painting piece (got, and its achievement)
	[Fact]
	public void EachKindOfItemGetsWhatItsPurchaseGives()
	{
		GameObject root = Map(() => {
			Piece("1000").Price = 30;
			Scene.AddAchievement("308");
		});
		main m = root.GetComponent<main>();
		SoomStoreMain store = Launch.Get<SoomStoreMain>("System");
		Launch.Get<SupportItem>("ITEM/1700").PurchaseType = PURCHASE_TYPE.CANDY;
		Launch.Get<SupportItem>("ITEM/1700").ItemType = ITEM_TYPE.STATUS_UP;
		store.GiftCandy(10);
		m.Coin = 30;
		Scene.Tap("Game/Map/Shop");
		Buy("1700");
		Assert.Equal(100, Launch.Get<SupportItem>("ITEM/1700").Effects);
		Assert.Equal(10 - (1 * 100 / 177 + 4), store.GetCandyCurrency());
		Assert.False(Active("ITEM/1700"));

		Buy("1000");
		Assert.Equal(0, m.Coin);
		Assert.True(Launch.Get<TreasureItem>("ITEM/1000").Purchased);
		Assert.True(Launch.Get<AchiList>("Menu/Achieve/AchieveList/308").isAchieve);
		Assert.False(Active(Window + "/SetSkillDialog"));
		Assert.True(main.ReserveSave);
		Assert.Empty(Engine.Errors);
	}

	// job 2: candy for money goes to the store, whose answer the dialog shows until a tap
	[Theory]
	[InlineData(false, "Failure")]
	[InlineData(true, "Success")]
	public void BuyingCandyWithMoneyShowsTheStoresAnswer(bool paid, string answer)
	{
		Map(() => Scene.AddItem("1900", typeof(MoneyItem)).GetComponent<MoneyItem>().PurchaseType = PURCHASE_TYPE.MONEY);
		SoomStoreMain store = Launch.Get<SoomStoreMain>("System");
		main.ReserveSave = false;
		if (paid) Soomla.Store.SoomlaStore.PayNextPurchase();
		Scene.Tap("Game/Map/Shop");
		Buy("1900");
		Assert.True(Active(Dialog + "/" + answer) && Active(Dialog + "/" + answer + "/EN"));
		Assert.False(Active(Dialog + "/" + answer + "/JP") || Active(Dialog + "/OK") || Active("UICameraPos/UI/PurchasePos"));
		Assert.False(Active(Dialog + (paid ? "/Failure" : "/Success")));
		Assert.True(store.isSoomStoreProcessing);

		Scene.Tap(Dialog + "/OK");
		Engine.Run(1);
		Assert.False(store.isSoomStoreProcessing || Active(Dialog));
		Assert.Equal(paid, main.ReserveSave);
		if (!paid) Assert.Equal(0, store.GetCandyCurrency());
		Assert.Empty(Engine.Errors);
	}

	// job 3: the shop shows a tapped item's details, and pressing a spec icon there shows what it means
	[Fact]
	public void ItemDetailsShowASpecIconsInfoWhilePressed()
	{
		GameObject root = Map(() => {
			GameObject fire = Scene.Prefab("SpecIcon/Fire", typeof(BoxCollider2D), typeof(IconInfo));
			foreach (string n in new[] { "BG", "JP0", "EN0" }) Scene.Add("SpecIcon/Fire/Info/" + n);
			Launch.Get<SkillItem>("ITEM/0004").SpecIcons = new[] { fire };
			Scene.Add("ITEM/0004/Info").transform.localPosition = new Vector3(0.5f, -0.5f, 0);
		});
		Scene.Tap("Game/Map/Shop");
		Scene.Tap("ITEM/0004");
		Engine.Run(0.5f);
		string copy = "UICameraPos/UI/PurchasePos/0004(Clone)";
		Assert.True(Active(copy + "/Name") && Active(copy + "/Price") && Active(copy + "/Info") && Active(copy + "/NeedLevel"));
		Assert.Equal("5", Scene.Number(copy + "/NeedLevel"));
		Transform icon = Find(copy + "/Info/Fire");
		Assert.False(Active(copy + "/Info/Fire/Info"));

		Input.Press(Launch.Get<Camera>("UICameraPos/UICamera").WorldToScreenPoint(icon.position));
		Engine.Frame();
		Engine.Frame();
		Assert.True(Active(copy + "/Info/Fire/Info") && Active(copy + "/Info/Fire/Info/EN0"));
		Assert.False(Active(copy + "/Info/Fire/Info/JP0"));
		Input.Release();
		Engine.Frame();
		Engine.Frame();
		Assert.False(Active(copy + "/Info/Fire/Info"));
		Assert.Empty(Engine.Errors);
	}

	// job 4: skills dragged to an empty slot, an occupied one, from slot to slot and off to Detach; leaving saves
	[Fact]
	public void DraggingSkillsEquipsReplacesSwapsAndDetaches()
	{
		GameObject root = Map(() => Skill("0001", PURCHASE_TYPE.COIN, 1));
		main m = root.GetComponent<main>();
		string ss = "UICameraPos/UI/SetSkill/";
		Menu("SkillSet");
		Assert.True(Active("ITEM/0000") && Active("ITEM/0001"));
		Assert.False(Active("ITEM/0002"));

		Drag("ITEM/0000", ss + "0");
		Drag("ITEM/0001", ss + "1");
		Assert.Equal(new[] { "0000", "0001", "" }, m.EquipSkill);
		Assert.Contains("Icon(Clone)", Names(ss + "1"));
		Drag(ss + "0", ss + "1");
		Assert.Equal(new[] { "0001", "0000", "" }, m.EquipSkill);
		Drag(ss + "1", ss + "Detach");
		Assert.Equal(new[] { "0001", "", "" }, m.EquipSkill);
		Assert.Null(Find("ITEM/0000/EquipIcon"));
		Assert.Empty(Names(ss + "1"));
		Drag("ITEM/0000", ss + "0");
		Assert.Equal(new[] { "0000", "", "" }, m.EquipSkill);
		Assert.Null(Find("ITEM/0001/EquipIcon"));

		Scene.Tap(ss + "Back(SetSkill)");
		Engine.Run(1);
		Assert.False(Active("UICameraPos/UI/SetSkill"));
		Assert.False(main.ReserveSave);
		Assert.Empty(Engine.Errors);
	}

	// job 4: a skill equipped in a saved game can be replaced after the next launch
	[Fact]
	public void ASkillEquippedInASaveCanBeReplaced()
	{
		GameObject root = Map(() => Skill("0001", PURCHASE_TYPE.COIN, 1));
		Launch.Get<SkillItem>("ITEM/0000").EquipSkill(0);
		root.GetComponent<save>().SaveData();
		string saved = PlayerPrefs.GetString("data");
		root = Map(() => Skill("0001", PURCHASE_TYPE.COIN, 1), () => PlayerPrefs.SetString("data", saved));
		main m = root.GetComponent<main>();
		Assert.Equal("0000", m.EquipSkill[0]);
		Menu("SkillSet");
		Drag("ITEM/0001", "UICameraPos/UI/SetSkill/0");
		Assert.Equal(new[] { "0001", "", "" }, m.EquipSkill);
		Assert.Empty(Engine.Errors);
	}

	// job 5: the attack list shows the skills owned, and a tapped one's details until the next tap
	[Fact]
	public void AttackListShowsAnItemsDetailsUntilATap()
	{
		Map();
		Menu("AttackList");
		Assert.True(Active("ITEM/0000"));
		Assert.False(Active("ITEM/0002"));
		Scene.Tap("ITEM/0000");
		string copy = "UICameraPos/UI/PurchasePos/0000(Clone)";
		Assert.True(Active(copy + "/Level") && Active(copy + "/Info") && Active(copy + "/Name"));
		Assert.Equal("1", Scene.Number(copy + "/Level"));
		Assert.False(Active("ITEM") || Active("UICameraPos/UI/AttackList/Back(AttackList)"));

		Scene.Tap("UICameraPos/UI/AttackList/Back(AttackList)");
		Engine.Run(1);
		Assert.Null(Find(copy));
		Assert.True(Active("ITEM") && Active("UICameraPos/UI/AttackList"));
		Scene.Tap("UICameraPos/UI/AttackList/Back(AttackList)");
		Assert.False(Active("UICameraPos/UI/AttackList") || Active("ITEM"));
		Assert.Empty(Engine.Errors);
	}

	// job 6: the gallery shows paintings begun or of worlds passed; a finished one unlocks its achievement
	[Fact]
	public void GalleryShowsPaintingsAndAFinishedOneUnlocksItsAchievement()
	{
		Map(() => {
			Painting("2100", 0, "1000", "1001");
			Painting("2101", 0, "1002", "1003");
			Painting("2102", 1, "1004");
			Painting("2103", 3, "1005");
			Scene.AddAchievement("310").GetComponent<AchiList>().GoalText = "2100";
			Scene.AddAchievement("311").GetComponent<AchiList>().GoalText = "2101";
		});
		main.UnlockedWorld = 2;
		foreach (string id in new[] { "1000", "1001", "1002" }) Launch.Get<TreasureItem>("ITEM/" + id).Purchased = true;
		Menu("Treasure");
		Assert.True(Active("UICameraPos/UI/Treasure"));
		Assert.True(Active("ITEM/2100") && Active("ITEM/2101") && Active("ITEM/2102"));
		Assert.False(Active("ITEM/2103"));
		Assert.True(Launch.Get<AchiList>("Menu/Achieve/AchieveList/310").isAchieve);
		Assert.False(Launch.Get<AchiList>("Menu/Achieve/AchieveList/311").isAchieve);
		Assert.True(Active("ITEM/2100/Name"));
		Assert.False(Active("ITEM/2100/Progress"));
		Assert.Equal("1", Scene.Number("ITEM/2101/Progress/Current"));
		Assert.Equal("2", Scene.Number("ITEM/2101/Progress/Total"));
		Assert.Equal(new List<string> { "1002" }, Names("ITEM/2101/Pieces"));
		Assert.Empty(Engine.Errors);
	}

	// job 7: each list shows the items whose rules allow it, a shop's empty column gets Zukin
	[Fact]
	public void EachListShowsTheItemsItsRulesAllow()
	{
		GameObject root = Map(() => {
			Skill("0005", PURCHASE_TYPE.COIN, 1).NeedItem = Find("ITEM/0002").gameObject;
			Skill("0006", PURCHASE_TYPE.CANNOT_BUY, 1);
			Skill("0007", PURCHASE_TYPE.COIN, 1).ItemType = ITEM_TYPE.ATTACK_MULTI;
			Scene.Add("ITEM/0007/BG", typeof(SpriteRenderer));
			Scene.Add("ITEM/0007/Mark", typeof(SpriteRenderer));
			ItemManager im = Find("ITEM").GetComponent<ItemManager>();
			im.ItemBG = im.ItemIcon = new[] { Scene.Blank("0"), Scene.Blank("1") };
			Painting("2100", 0, "1000", "1001");
			Scene.AddItem("1900", typeof(MoneyItem));
			Scene.AddItem("2200", typeof(TownItem));
			Scene.AddItem("2300", typeof(TempItem));
		});
		root.GetComponent<main>().EquipSkill[2] = "0000";
		Launch.Get<SkillItem>("ITEM/0007").Purchased = true;
		Launch.Get<TreasureItem>("ITEM/1001").Purchased = true;
		Launch.Get<SupportItem>("ITEM/1701").Effects = 5;
		string shop = "0002 0003 0004 1000 1700 1702 1703 1704 1705 1706 1707 1708 1900";
		var expected = new Dictionary<REPLACE_TYPE, string> {
			{ REPLACE_TYPE.SHOP, shop }, { REPLACE_TYPE.REPLACE_SHOP, shop }, { REPLACE_TYPE.MINI_SHOP, "1900" },
			{ REPLACE_TYPE.EQUIP_SKILL, "0000" }, { REPLACE_TYPE.SKILL_LIST, "0000 0007" }, { REPLACE_TYPE.BATTLE_ICON, "0000 0007" },
			{ REPLACE_TYPE.PAINTING, "2100" }, { REPLACE_TYPE.REPLACE_NONE, "" }, { REPLACE_TYPE.TREASURE_LIST, "" }, { REPLACE_TYPE.STOCK_SHOP, "" },
		};
		var zukin = new Dictionary<REPLACE_TYPE, string> { { REPLACE_TYPE.SHOP, "High calorie sale now!" }, { REPLACE_TYPE.MINI_SHOP, "Don't miss it! Don't miss it!" },
			{ REPLACE_TYPE.SKILL_LIST, "High calorie sale now! High calorie sale now!" }, { REPLACE_TYPE.PAINTING, "" } };
		ItemManager items = Launch.Get<ItemManager>("ITEM");
		foreach (REPLACE_TYPE r in Enum.GetValues(typeof(REPLACE_TYPE))) {
			items.Replace(r);
			Engine.Frame();
			var shown = new List<string>();
			foreach (Transform t in items.transform) if (t.gameObject.activeSelf && t.GetComponent<Item>()) shown.Add(t.name);
			shown.Sort(StringComparer.Ordinal);
			Assert.Equal(r + ": " + expected[r], r + ": " + string.Join(" ", shown));
			if (!zukin.ContainsKey(r)) continue;
			var said = new List<string>();
			foreach (Transform z in Find("ITEM/Zukin")) said.Add(z.FindChild("Message/Message").GetComponent<TextMesh>().text);
			Assert.Equal(zukin[r], string.Join(" ", said));
			Assert.Equal(r == REPLACE_TYPE.PAINTING, Active("ITEM/Guide"));
		}
		Assert.Equal(new Vector3(0, 0, 0), Find("ITEM/0000").localPosition);
		Assert.Equal(new Vector3(0.8f, -0.2f, 0), Find("ITEM/0007").localPosition);
		Assert.Empty(Engine.Errors);
	}
}
