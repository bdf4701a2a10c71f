/*
 * Tests the map shop, its purchase dialog, the candy store, the skill-set screen, the attack list,
 * the gallery and the item lists. Each test starts the game through Map, then drives it with taps
 * and drags through Scene and Input and advances time with Engine.Frame and Engine.Run. Skill and
 * Painting add items inside the callback that Map passes to Launch.Title. Bought and the direct
 * field writes change state only after the launch. Every test ends by asserting that Engine.Errors
 * is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The shop on the map, its purchase dialog and the store, and the skill, attack and gallery screens of the menu.
public class ShopTests
{
	/// <summary>
	/// Find resolves each path from the scene root. Dialog sits under Window, so the dialog's
	/// activeSelf is checked apart from the shop window's.
	/// </summary>
	const string Window = "UICameraPos/UI/Shop", Dialog = Window + "/PurchaseDialog", MenuList = "UICameraPos/UI/Map/MenuList";

	// The game launched and on the map of world 1, its shopkeeper beside MyChar, with the skills
	// 0002 (coin, 100), 0003 (candy, 3) and 0004 (coin, 100, level 5) besides the scene's; `more` adds items.
	static GameObject Map(Action more = null, Action prefs = null)
	{
		// The callback adds the three skills, then runs `more`, then `prefs`. The saved-game test
		// depends on data written in `prefs` being what the launched game loads.
		GameObject root = Launch.Title(null, () => {
			Skill("0002", PURCHASE_TYPE.COIN, 1);
			// The price of 3 is what the refusal case with 2 candy falls short of.
			Skill("0003", PURCHASE_TYPE.CANDY, 1).Price = 3;
			// A need level of 5 is what the refusal case at level 4 falls short of.
			Skill("0004", PURCHASE_TYPE.COIN, 5);
			if (more != null) more();
			if (prefs != null) prefs();
		});
		// The flag is set on the launched root after the callback has run and before StartMap is
		// called.
		root.GetComponent<main>().isTutorialDone = true;
		Launch.Get<Map>("Game/Map").StartMap();
		Engine.Run(2);
		return root;
	}

	static SkillItem Skill(string id, PURCHASE_TYPE pay, int needLevel)
	{
		// Scene.Skill returns a child object, and the SkillItem is taken from that child's parent.
		SkillItem s = Scene.Skill(id, ITEM_TYPE.SKILL, typeof(CommandBase), typeof(ShotBase)).transform.parent.GetComponent<SkillItem>();
		s.PurchaseType = pay;
		s.NeedLevel = needLevel;
		return s;
	}

	// A painting of the world, of the pieces named (the scene's own where it has them).
	static PaintingItem Painting(string id, int world, params string[] pieces)
	{
		// A scene that already has the painting keeps its own children, and only a missing one is
		// built with Name, Pieces, Icon/Wanted and two DrawNumber progress fields.
		if (!Find("ITEM/" + id)) {
			Scene.AddItem(id, typeof(PaintingItem));
			foreach (string n in new[] { "Name", "Pieces", "Icon/Wanted" }) Scene.Add("ITEM/" + id + "/" + n);
			Scene.Add("ITEM/" + id + "/Progress/Current", typeof(DrawNumber));
			Scene.Add("ITEM/" + id + "/Progress/Total", typeof(DrawNumber));
		}
		PaintingItem p = Launch.Get<PaintingItem>("ITEM/" + id);
		p.GetWorldNum = world;
		// Pieces is replaced, not appended to, so it holds exactly the ids passed in this call.
		p.Pieces = new GameObject[pieces.Length];
		for (int i = 0; i < pieces.Length; i++) {
			if (!Find("ITEM/" + pieces[i])) {
				// Each missing piece becomes a TreasureItem of type PAINTING_PIECE with an
				// Icon/Piece child, and an existing piece is reused as it is.
				Scene.AddItem(pieces[i], typeof(TreasureItem)).GetComponent<TreasureItem>().ItemType = ITEM_TYPE.PAINTING_PIECE;
				Scene.Add("ITEM/" + pieces[i] + "/Icon/Piece");
			}
			p.Pieces[i] = Find("ITEM/" + pieces[i]).gameObject;
		}
		return p;
	}

	static void Bought(params string[] skills)
	{
		// This only sets Purchased: no coin is spent and no save is reserved.
		foreach (string id in skills) Launch.Get<SkillItem>("ITEM/" + id).Purchased = true;
	}

	static Transform Find(string path) { return Scene.Root.transform.FindChild(path); }
	/// <summary>
	/// Active reads Find's result without a null check, so tests use Assert.Null(Find(...)) where
	/// an object should be gone.
	/// </summary>
	static bool Active(string path) { return Find(path).gameObject.activeSelf; }

	static List<string> Names(string path)
	{
		var names = new List<string>();
		// Only direct children are listed, in hierarchy order.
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
		// The item tap and the OK tap are given with no frames run between them.
		Scene.Tap("ITEM/" + item);
		Scene.Tap(Dialog + "/OK");
		Engine.Run(2);
	}

	// select an object with a tap, then drag it onto another
	static void Drag(string from, string to)
	{
		Scene.Tap(from);
		Camera cam = Launch.Get<Camera>("UICameraPos/UICamera");
		// Both endpoints are taken in screen space through the UI camera, the same space Input
		// works in.
		Vector3 a = cam.WorldToScreenPoint(Find(from).position), b = cam.WorldToScreenPoint(Find(to).position);
		Input.Press(a);
		Engine.Frame();
		for (int k = 1; k <= 10; k++) {
			// The move is split into ten steps. For a=(100,0) and b=(200,0), k=3 gives
			// 100+100*0.3=130, and k=10 lands exactly on b.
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
		// The `more` callback sets achievement 300's goal to 0002 before the game starts, and that
		// goal is checked once 0002 is bought.
		GameObject root = Map(() => Launch.Get<AchiList>("Menu/Achieve/AchieveList/300").GoalText = "0002");
		main m = root.GetComponent<main>();
		// The 0002 skill costs 100, so 150 leaves the 50 asserted after the purchase.
		m.Coin = 150;
		// The snapshot shows the purchase itself writes nothing: the stored data changes only
		// after Exit.
		string saved = PlayerPrefs.GetString("data");
		Scene.Tap("Game/Map/Shop");
		Assert.True(Active(Window) && Active("ITEM/0002"));
		Assert.False(Active("UICameraPos/UI/Map"));

		Buy("0002");
		Assert.True(Active(Window + "/SetSkillDialog"));
		// Slot "1" is the middle entry of the three-entry EquipSkill array.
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
		// The reserved save has been carried out on Exit, so the flag is clear again.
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
		// Candy is granted through the store object, and its balance is compared again after
		// Cancel.
		store.GiftCandy(candy);
		Scene.Tap("Game/Map/Shop");
		Buy(item);
		// Buy has already tapped OK once, so one notice exists at i=1. Each pass checks i notices
		// and taps OK again, so the loop ends after the sixth OK, which brings NothingLarge
		// instead.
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
		// Neither coin nor candy was taken, and the item stays for sale.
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
		// Item 1000 is priced at 30, the coin set below, so paying for it leaves 0.
		GameObject root = Map(() => Launch.Get<TreasureItem>("ITEM/1000").Price = 30);
		main m = root.GetComponent<main>();
		SoomStoreMain store = Launch.Get<SoomStoreMain>("System");
		store.GiftCandy(10);
		m.Coin = 30;
		Scene.Tap("Game/Map/Shop");
		Buy("1700");
		Assert.Equal(100, Launch.Get<SupportItem>("ITEM/1700").Effects);
		// With integer division 1/5 is 0, so the expected balance is 10-(0+1)=9.
		Assert.Equal(10 - (1 / 5 + 1), store.GetCandyCurrency());
		Assert.False(Active("ITEM/1700"));

		Buy("1000");
		Assert.Equal(0, m.Coin);
		Assert.True(Launch.Get<TreasureItem>("ITEM/1000").Purchased);
		Assert.True(Launch.Get<AchiList>("Menu/Achieve/AchieveList/308").isAchieve);
		// A painting piece opens no slot dialog, unlike a skill.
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
		Map();
		SoomStoreMain store = Launch.Get<SoomStoreMain>("System");
		// The flag is cleared first, so the final check shows that only a paid purchase reserves a
		// save.
		main.ReserveSave = false;
		// Without this call the store answers Failure, as the first data row expects.
		if (paid) Soomla.Store.SoomlaStore.PayNextPurchase();
		Scene.Tap("Game/Map/Shop");
		Buy("1900");
		Assert.True(Active(Dialog + "/" + answer) && Active(Dialog + "/" + answer + "/EN"));
		Assert.False(Active(Dialog + "/" + answer + "/JP") || Active(Dialog + "/OK") || Active("UICameraPos/UI/PurchasePos"));
		Assert.False(Active(Dialog + (paid ? "/Failure" : "/Success")));
		// The store stays in its processing state until the answer is dismissed.
		Assert.True(store.isSoomStoreProcessing);

		Scene.Tap(Dialog + "/OK");
		Engine.Run(1);
		Assert.False(store.isSoomStoreProcessing || Active(Dialog));
		Assert.Equal(paid, main.ReserveSave);
		// A failed payment grants no candy.
		if (!paid) Assert.Equal(0, store.GetCandyCurrency());
		Assert.Empty(Engine.Errors);
	}

	// job 3: the shop shows a tapped item's details, and pressing a spec icon there shows what it means
	[Fact]
	public void ItemDetailsShowASpecIconsInfoWhilePressed()
	{
		GameObject root = Map(() => {
			// The Fire icon gets a collider and IconInfo, plus an Info child holding BG and one
			// text per language.
			GameObject fire = Scene.Prefab("SpecIcon/Fire", typeof(BoxCollider2D), typeof(IconInfo));
			foreach (string n in new[] { "BG", "JP0", "EN0" }) Scene.Add("SpecIcon/Fire/Info/" + n);
			Launch.Get<SkillItem>("ITEM/0004").SpecIcons = new[] { fire };
			Scene.Add("ITEM/0004/Info").transform.localPosition = new Vector3(0.5f, -0.5f, 0);
		});
		Scene.Tap("Game/Map/Shop");
		Scene.Tap("ITEM/0004");
		Engine.Run(0.5f);
		// The details are shown on a clone of the item made under PurchasePos.
		string copy = "UICameraPos/UI/PurchasePos/0004(Clone)";
		Assert.True(Active(copy + "/Name") && Active(copy + "/Price") && Active(copy + "/Info") && Active(copy + "/NeedLevel"));
		Assert.Equal("5", Scene.Number(copy + "/NeedLevel"));
		Transform icon = Find(copy + "/Info/Fire");
		Assert.False(Active(copy + "/Info/Fire/Info"));

		// The press lands on the icon's screen point, and two frames pass before Info is checked.
		Input.Press(Launch.Get<Camera>("UICameraPos/UICamera").WorldToScreenPoint(icon.position));
		Engine.Frame();
		Engine.Frame();
		Assert.True(Active(copy + "/Info/Fire/Info") && Active(copy + "/Info/Fire/Info/EN0"));
		Assert.False(Active(copy + "/Info/Fire/Info/JP0"));
		// After release, two more frames pass before Info is checked as hidden again.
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
		GameObject root = Map();
		main m = root.GetComponent<main>();
		Bought("0050", "0051");
		string ss = "UICameraPos/UI/SetSkill/";
		Menu("SkillSet");
		Assert.True(Active("ITEM/0050") && Active("ITEM/0051"));
		// 0002 is not owned, so it is missing from the skill-set list.
		Assert.False(Active("ITEM/0002"));

		Drag("ITEM/0050", ss + "0");
		Drag("ITEM/0051", ss + "1");
		Assert.Equal(new[] { "0050", "0051", "" }, m.EquipSkill);
		Assert.Contains("Icon(Clone)", Names(ss + "1"));
		// Dragging slot 0 onto slot 1 swaps them: {0050,0051,""} becomes {0051,0050,""}.
		Drag(ss + "0", ss + "1");
		Assert.Equal(new[] { "0051", "0050", "" }, m.EquipSkill);
		Drag(ss + "1", ss + "Detach");
		Assert.Equal(new[] { "0051", "", "" }, m.EquipSkill);
		Assert.Null(Find("ITEM/0050/EquipIcon"));
		Assert.Empty(Names(ss + "1"));
		// the emptied slot drags no more, and a list item let go by the hidden Detach stays unequipped
		Drag(ss + "1", ss + "2");
		Drag("ITEM/0050", ss + "Detach");
		Assert.Equal(new[] { "0051", "", "" }, m.EquipSkill);
		Assert.Empty(Engine.Errors);
		// A tap on nothing comes before the next drag starts.
		Scene.TapNothing();
		// 0050 onto slot 0 replaces 0051: {0051,"",""} becomes {0050,"",""}, and 0051 loses its
		// EquipIcon.
		Drag("ITEM/0050", ss + "0");
		Assert.Equal(new[] { "0050", "", "" }, m.EquipSkill);
		Assert.Null(Find("ITEM/0051/EquipIcon"));

		Scene.Tap(ss + "Back(SetSkill)");
		Engine.Run(1);
		Assert.False(Active("UICameraPos/UI/SetSkill"));
		// Leaving by Back(SetSkill) has carried out the reserved save.
		Assert.False(main.ReserveSave);
		Assert.Empty(Engine.Errors);
	}

	// job 4: a skill equipped in a saved game can be replaced after the next launch
	[Fact]
	public void ASkillEquippedInASaveCanBeReplaced()
	{
		GameObject root = Map();
		Bought("0050", "0051");
		// The skill is equipped by direct call and saved with SaveData, and that string is fed to
		// the next launch through `prefs`.
		Launch.Get<SkillItem>("ITEM/0050").EquipSkill(0);
		root.GetComponent<save>().SaveData();
		string saved = PlayerPrefs.GetString("data");
		root = Map(null, () => PlayerPrefs.SetString("data", saved));
		main m = root.GetComponent<main>();
		Assert.Equal("0050", m.EquipSkill[0]);
		Menu("SkillSet");
		// The drag replaces the slot that was loaded from the save.
		Drag("ITEM/0051", "UICameraPos/UI/SetSkill/0");
		Assert.Equal(new[] { "0051", "", "" }, m.EquipSkill);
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
		// Any tap while the details are shown closes them, so Back has to be tapped twice: once to
		// close the clone, once to leave the list.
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
			// 2102 is of world 1 with no pieces bought, and 2103 is of world 3. With UnlockedWorld
			// 2 only 2102 is shown.
			Painting("2102", 1, "1004");
			Painting("2103", 3, "1005");
			Scene.AddAchievement("311").GetComponent<AchiList>().GoalText = "2101";
		});
		main.UnlockedWorld = 2;
		// 2100 gets both of its pieces and 2101 gets one of two.
		foreach (string id in new[] { "1000", "1001", "1002" }) Launch.Get<TreasureItem>("ITEM/" + id).Purchased = true;
		Menu("Treasure");
		Assert.True(Active("UICameraPos/UI/Treasure"));
		Assert.True(Active("ITEM/2100") && Active("ITEM/2101") && Active("ITEM/2102"));
		Assert.False(Active("ITEM/2103"));
		// Achievement 310 comes from the scene, and it is unlocked by the finished 2100.
		// Achievement 311's goal, 2101, is only half done.
		Assert.True(Launch.Get<AchiList>("Menu/Achieve/AchieveList/310").isAchieve);
		Assert.False(Launch.Get<AchiList>("Menu/Achieve/AchieveList/311").isAchieve);
		Assert.True(Active("ITEM/2100/Name"));
		// A finished painting shows its Name and hides its progress.
		Assert.False(Active("ITEM/2100/Progress"));
		Assert.Equal("1", Scene.Number("ITEM/2101/Progress/Current"));
		Assert.Equal("2", Scene.Number("ITEM/2101/Progress/Total"));
		// Only the bought piece is listed under 2101's Pieces.
		Assert.Equal(new List<string> { "1002" }, Names("ITEM/2101/Pieces"));
		Assert.Empty(Engine.Errors);
	}

	// job 7: each list shows the items whose rules allow it, a shop's empty column gets Zukin
	[Fact]
	public void EachListShowsTheItemsItsRulesAllow()
	{
		GameObject root = Map(() => {
			// 0005 needs 0002, which is not bought, so it is missing from the shop.
			Skill("0005", PURCHASE_TYPE.COIN, 1).NeedItem = Find("ITEM/0002").gameObject;
			// 0006 cannot be bought, so no list shows it.
			Skill("0006", PURCHASE_TYPE.CANNOT_BUY, 1);
			// 0007 is bought below and, as ATTACK_MULTI, is expected in the skill list and battle
			// icons.
			Skill("0007", PURCHASE_TYPE.COIN, 1).ItemType = ITEM_TYPE.ATTACK_MULTI;
			Painting("2100", 0, "1000", "1001");
			// The TempItem 2300 is expected in no list.
			Scene.AddItem("2300", typeof(TempItem));
		});
		root.GetComponent<main>().EquipSkill[2] = "0050";
		Bought("0050", "0007");
		// The bought piece 1001 leaves the shop, while 1000 stays.
		Launch.Get<TreasureItem>("ITEM/1001").Purchased = true;
		// 1701 with Effects 5 is missing from the shop, and the other support items remain.
		Launch.Get<SupportItem>("ITEM/1701").Effects = 5;
		string shop = "0002 0003 0004 0051 0052 1000 1002 1003 1700 1702 1703 1704 1705 1706 1707 1708 1900";
		var expected = new Dictionary<REPLACE_TYPE, string> {
			{ REPLACE_TYPE.SHOP, shop }, { REPLACE_TYPE.REPLACE_SHOP, shop }, { REPLACE_TYPE.MINI_SHOP, "1900" },
			{ REPLACE_TYPE.EQUIP_SKILL, "0050" }, { REPLACE_TYPE.SKILL_LIST, "0000 0001 0007 0050" }, { REPLACE_TYPE.BATTLE_ICON, "0000 0001 0007 0050" },
			{ REPLACE_TYPE.PAINTING, "2100" }, { REPLACE_TYPE.REPLACE_NONE, "" }, { REPLACE_TYPE.TREASURE_LIST, "" }, { REPLACE_TYPE.STOCK_SHOP, "" },
		};
		var zukin = new Dictionary<REPLACE_TYPE, string> { { REPLACE_TYPE.SHOP, "High calorie sale now!" }, { REPLACE_TYPE.MINI_SHOP, "Don't miss it! Don't miss it!" },
			{ REPLACE_TYPE.SKILL_LIST, "High calorie sale now! High calorie sale now!" }, { REPLACE_TYPE.PAINTING, "" } };
		ItemManager items = Launch.Get<ItemManager>("ITEM");
		// Every enum value is replaced in turn. The expected lookup throws KeyNotFoundException
		// for any value without an entry.
		foreach (REPLACE_TYPE r in Enum.GetValues(typeof(REPLACE_TYPE))) {
			items.Replace(r);
			Engine.Frame();
			var shown = new List<string>();
			// Only active children with an Item component are counted, so Zukin and Guide are left
			// out.
			foreach (Transform t in items.transform) if (t.gameObject.activeSelf && t.GetComponent<Item>()) shown.Add(t.name);
			// An ordinal sort lets the ids compare in their numeric order.
			shown.Sort(StringComparer.Ordinal);
			// The REPLACE_TYPE is prefixed on both sides so that a mismatch names the list.
			Assert.Equal(r + ": " + expected[r], r + ": " + string.Join(" ", shown));
			if (!zukin.ContainsKey(r)) continue;
			var said = new List<string>();
			// Each Zukin child's message is joined with spaces, and SKILL_LIST expects two.
			foreach (Transform z in Find("ITEM/Zukin")) said.Add(z.FindChild("Message/Message").GetComponent<TextMesh>().text);
			Assert.Equal(zukin[r], string.Join(" ", said));
			Assert.Equal(r == REPLACE_TYPE.PAINTING, Active("ITEM/Guide"));
		}
		// These positions are read after the loop, so they are the ones left by its last Replace.
		Assert.Equal(new Vector3(0, 0, 0), Find("ITEM/0000").localPosition);
		Assert.Equal(new Vector3(0.8f, -0.2f, 0), Find("ITEM/0001").localPosition);
		Assert.Equal(new Vector3(0, -0.8f, 0), Find("ITEM/0007").localPosition);
		Assert.Empty(Engine.Errors);
	}
}
