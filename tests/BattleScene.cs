// The battle's part of the scene (Game/Battle, Game/Puzzle, MyChar, the gauges, UI/Game) and the plain prefabs
// that a battle loads, with the game's own components; then a mission started through Game.StartGame.
// Animate() runs frames and sends the animation events that the battle waits on, as the animations would.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class BattleScene
{
	public static Battle Btl;
	public static MyChar Me;
	public static Puzzle Pzl;
	public static GameObject Mission;

	static readonly string[] Stages = { "Castle", "Cave", "Field", "Tower", "Mountain" };
	static readonly string[] Effects = { "Damaged", "TargetMarker", "StockAttackSingle", "StockAttackMulti", "StockAttackSkill0",
		"StockAttackSkill1", "StockAttackSkill2", "LevelUp", "Slash" };
	static readonly string[] Icons = { "StatHeat", "StatCruller", "StatKoeru", "StatCalori", "StatPoison", "StatHeal",
		"StatPotion1", "StatPotion2", "StatPotion3", "StatLifeUp", "StatCoinUp", "StatExpUp", "StatGift1", "StatGift2", "StatGift3" };
	static readonly string[] Flying = { "Attack", "Wide", "Skill", "Life", "Coin", "Exp", "Change" };
	static readonly string[] FlyTo = { "UICameraPos/UI/Game/GaugeSingle", "UICameraPos/UI/Game/GaugeMulti", "UICameraPos/UI/Game/GaugeSkill",
		"Game/Battle/MyChar", "UICameraPos/UI/Coin", "UICameraPos/UI/Level", "UICameraPos/UI/Game/Effect" };

	// The title is up (a new player, no save) with the battle's objects in the scene; `more` adds objects before it wakes.
	public static GameObject Build(Action more = null, bool map = false)
	{
		Launch.Title(null, () => { if (map) MapScene.Add(); Objects(map); if (more != null) more(); });
		Prefabs(map);
		return Scene.Root;
	}

	static T Add<T>(string path, params Type[] more) where T : Component
	{
		var types = new Type[more.Length + 1];
		types[0] = typeof(T);
		more.CopyTo(types, 1);
		return Scene.Add(path, types).GetComponent<T>();
	}

	// A gauge: its parts first, as its Awake looks them up.
	static T Gauge<T>(string path, bool prefab = false) where T : Gauge, new()
	{
		if (prefab) Scene.Prefab(path);
		Scene.Add(path + "/FG", typeof(SpriteRenderer));
		Scene.Add(path + "/Black", typeof(SpriteRenderer), typeof(Animator));
		return prefab ? ((GameObject)Resources.Load(path)).AddComponent<T>() : Add<T>(path);
	}

	static void Objects(bool map)
	{
		Scene.Add("Game", typeof(Tutorial));
		// the map's ITEM/2100 as an item, which the battle's ITEM list takes
		if (map) Scene.AddItem("2100", typeof(PaintingItem));
		else {
			Scene.Add("Game", typeof(Game));
			Scene.Add("Game/Map", typeof(Map));
			World w = Add<World>("Game/Map/World/1");
			w.MissionNum = 8;
			w.MissionIconPatternNum = 5;
		}
		Scene.Add("Game/Battle", typeof(Battle)).transform.localPosition = new Vector3(0, 2, 0);
		Scene.Root.transform.FindChild("GameCameraPos/GameCamera").localPosition = new Vector3(0, 2, -10);
		Scene.Root.transform.FindChild("PuzzleCameraPos/PuzzleCamera").GetComponent<Camera>().orthographicSize = 1;
		Scene.Root.transform.FindChild("Game/Battle").GetComponent<Battle>().EnemyHP = new LifeGauge[4];
		Scene.Add("Game/Battle/MyChar", typeof(MyChar)).transform.localPosition = new Vector3(-0.4f, 0, 0);
		Scene.Add("Game/Battle/MyChar/1", typeof(SpriteRenderer), typeof(Animator), typeof(CharAnim));
		foreach (string n in new[] { "MyChar/PopUpNum", "Enemy", "Weapon", "Effect", "Item" }) Scene.Add("Game/Battle/" + n);
		Scene.Add("Game/Battle/Status", typeof(Status));
		Scene.Add("Game/Battle/BG", typeof(BattleBG));
		for (int n = 1; n <= 4; n++) for (int i = 0; i < n; i++) Scene.Add("Game/Battle/EnemyStand/" + n + "/" + i).transform.localPosition = new Vector3(0.1f + i * 0.15f, 0, 0);
		Scene.Add("Game/Puzzle", typeof(Puzzle), typeof(PieceSelect));
		Scene.Add("Game/Puzzle/Pieces");
		string ui = "UICameraPos/UI/Game/";
		Add<ComboCounter>(ui + "Combo").ComboColor = new[] { new Material(), new Material(), new Material(), new Material() };
		Scene.Add(ui + "Combo/Num/Num", typeof(DrawNumber), typeof(Animator));
		Gauge<AttackGauge>(ui + "GaugeSingle").isOverflow = true;
		Gauge<WideGauge>(ui + "GaugeMulti").isOverflow = true;
		for (int i = 0; i < 3; i++) {
			Gauge<SkillGauge>(ui + "GaugeSkill/Gauge" + i).SlotNo = i;
			Scene.Add(ui + "GaugeSkill/Gauge" + i, typeof(BoxCollider2D));
			Scene.Add(ui + "GaugeSkill/Gauge" + i + "/Stop");
			Scene.Add(ui + "GaugeSkill/" + i, typeof(Animator));
		}
		foreach (string n in new[] { "StockAttackSingle", "StockAttackMulti", "StockAttackSkill", "Effect", "Progress/Me" }) Scene.Add(ui + n);
		Scene.Add(ui + "Progress", typeof(AreaProgress));
		foreach (string n in new[] { "Icon/Silver", "Icon/Gold", "Pict" }) Scene.Add("UICameraPos/SpecialInfo/" + n);
		Scene.Add("UICameraPos/SpecialInfo/Message", typeof(TextMesh));
		Scene.Add("UICameraPos/SpecialInfo/MessageRed", typeof(TextMesh));
		foreach (string a in new[] { "220", "302", "308" }) Scene.AddAchievement(a);
		ItemManager im = Scene.Root.transform.FindChild("ITEM").GetComponent<ItemManager>();
		im.ItemBG = new Sprite[2];
		im.ItemIcon = new Sprite[2];
		Skill("0000", ITEM_TYPE.ATTACK_SINGLE, typeof(CommandBase), typeof(ShotBase));
		Skill("0001", ITEM_TYPE.ATTACK_MULTI, typeof(CommandMultiSame), typeof(ShotBase));
	}

	// An attack or skill of the ITEM list, its command firing shots of a kind.
	public static T Skill<T>(string id, ITEM_TYPE type, Type shot = null) where T : CommandBase
	{
		return (T)Skill(id, type, typeof(T), shot ?? typeof(ShotBase));
	}

	public static CommandBase Skill(string id, ITEM_TYPE type, Type cmd, Type shot)
	{
		string p = "ITEM/" + id;
		SkillItem item = Scene.AddItem(id, typeof(SkillItem)).GetComponent<SkillItem>();
		item.ItemType = type;
		item.Price = 10;
		Scene.Add(p + "/BG", typeof(SpriteRenderer));
		Scene.Add(p + "/Mark", typeof(SpriteRenderer));
		Scene.Add(p + "/Level", typeof(DrawNumber));
		Gauge<SkillExpGauge>(p + "/Level/ExpGauge");
		return Command(p + "/Command", cmd, shot);
	}

	public static CommandBase Command(string path, Type cmd, Type shot)
	{
		CommandBase c = Scene.Add(path, cmd).GetComponent<CommandBase>();
		c.ShotPrefab = Shot(shot);
		return c;
	}

	// A shot's prefab: a root and its moving part "1" of the kind.
	public static GameObject Shot(Type kind)
	{
		string p = "Game/Battle/Shot/" + kind.Name;
		if (Resources.Load(p)) return (GameObject)Resources.Load(p);
		GameObject g = Scene.Prefab(p);
		Scene.Add(p + "/1", kind, typeof(Animator), typeof(SpriteRenderer));
		if (typeof(HealBase).IsAssignableFrom(kind)) {
			Scene.Add(p + "/1", typeof(BoxCollider2D)).transform.localPosition = Vector3.zero;
			Scene.Add(p + "/1/tap");
		}
		return g;
	}

	// An enemy's prefab under Game/Battle/Enemy (BaseHP 1000: it outlives a test's attacks); its Command fires shots of a kind.
	public static CommandBase Enemy(string name, Type kind = null, Type cmd = null, Type shot = null)
	{
		string p = "Game/Battle/Enemy/" + name;
		Scene.Prefab(p, kind ?? typeof(EnemyBase)).GetComponent<EnemyBase>().BaseHP = 1000;
		GameObject body = Scene.Add(p + "/1", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(AnimSetting));
		body.transform.localPosition = Vector3.zero;
		body.transform.localScale = new Vector3(0.2f, 0.2f, 1);
		return Command(p + "/Command", cmd ?? typeof(CommandBase), shot ?? typeof(ShotBase));
	}

	static void Prefabs(bool map)
	{
		Game game = Scene.Root.transform.FindChild("Game").GetComponent<Game>();
		foreach (FieldInfo f in typeof(Game).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)) {
			if (f.FieldType == typeof(string[])) foreach (string n in (string[])f.GetValue(game)) Enemy(n);
			if (f.FieldType == typeof(string[][])) foreach (string[] b in (string[][])f.GetValue(game)) foreach (string n in b) Enemy(n, typeof(BossBase));
		}
		foreach (string n in new[] { "Maruko0", "Maruko1", "FixUVDoll" }) Enemy(n);
		if (!map) Scene.Prefab("Game/Map/World/Mission", typeof(MapMission));
		if (!map) foreach (string n in new[] { "Toride", "Cave", "Field", "Tower", "Mountain" }) Scene.Prefab("Game/Map/Path/Mission" + n);
		foreach (string s in Stages) { Scene.Prefab("Game/Battle/BG/BG" + s + "0"); Scene.Prefab("Game/Battle/BG/FG" + s + "0"); }
		foreach (string n in Effects) Scene.Prefab("Game/Battle/Effect/" + n);
		Scene.Prefab("Game/Battle/Effect/AreaProgress", typeof(Animator));
		Scene.Prefab("Game/Battle/Effect/KiraUp", typeof(ParticleSystemRenderer));
		foreach (string n in new[] { "Defeat", "DefeatLarge" }) {
			Scene.Prefab("Game/Battle/Effect/" + n, typeof(DefeatEffect));
			Scene.Add("Game/Battle/Effect/" + n + "/Particle", typeof(ParticleSystemRenderer));
		}
		Scene.Prefab("Game/Battle/Effect/PopupNum", typeof(PopupNum));
		Scene.Add(Hold("Game/Battle/Effect/PopupNumParts") + "/1", typeof(SpriteRenderer), typeof(Animation));
		Scene.Prefab("Game/Battle/Effect/EnemyLevel", typeof(DrawNumber));
		Scene.Add("Game/Battle/Effect/EnemyLevel/Rare");
		Scene.Prefab("Game/Battle/Status/EnemyStatus", typeof(Status));
		foreach (string n in Icons) {
			Scene.Prefab("Game/Battle/Status/" + n, typeof(Animation), typeof(BoxCollider2D));
			Scene.Add("Game/Battle/Status/" + n + "/Num", typeof(DrawNumber));
		}
		Gauge<LifeGauge>("Game/LifeGauge", true);
		Scene.Add(Hold("Game/TurnGauge") + "/1", typeof(SpriteRenderer));
		Scene.Prefab("Game/Puzzle/ReadyGo");
		Scene.Add(Hold("Item/BuyShop") + "/Message/Message", typeof(TextMesh));
		Scene.Prefab("Game/Puzzle/Piece", typeof(Piece), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator));
		for (int i = 0; i < Flying.Length; i++) {
			Type t = typeof(FlyingPiece).Assembly.GetType("Flying" + Flying[i]);
			Scene.Prefab("Game/Puzzle/Flying" + Flying[i], typeof(Animator), t);
			((GameObject)Resources.Load("Game/Puzzle/Flying" + Flying[i])).GetComponent<FlyingPiece>().Destination = FlyTo[i];
		}
		Scene.Prefab("Game/Puzzle/FlyingCandy");
		Scene.Add("Game/Puzzle/FlyingCandy/1", typeof(Animator), typeof(FlyingCandy));
		Scene.Add(Hold("Game/Puzzle/ComboRating") + "/ComboRating", typeof(Animator));
		Ends();
	}

	// What a battle's end loads: heal effects (on the scene's particle sprites), drops, the result, the warning, game over, continue.
	static void Ends()
	{
		string[] heal = { "HealGrape", "HealCherry", "HealPeach" };
		for (int i = 0; i < 3; i++) Scene.Add(Hold("Game/Battle/Effect/" + heal[i]) + "/particle", typeof(SimpleEffect), typeof(ParticleSystemRenderer)).GetComponent<SimpleEffect>().SpriteNo = i;
		foreach (string n in new[] { "DropItem", "DropKey" }) Scene.Add(Hold("Game/Puzzle/" + n) + "/1", typeof(DropItem), typeof(Animation), typeof(SpriteRenderer));
		Scene.Add("UICameraPos/UI/Game/DropItemPos");
		string r = "Game/Puzzle/PuzzleResult", g = "Game/Battle/Effect/GameOver", d = g + "/Dialog/";
		Scene.Prefab(r, typeof(PuzzleResult)).layer = Scene.Prefab(g).layer = 5;
		foreach (string n in new[] { "otakara/JP0", "otakara/EN0", "TotalScore/JP/total", "TotalScore/EN/total", "TotalScore/Icon", "TotalScore/TotalIcon", "TotalScore/CoinPos", "Treasure/Nothing" }) Scene.Add(r + "/" + n);
		Scene.Add(r + "/TotalScore/Score", typeof(DrawNumber));
		for (int i = 0; i < 4; i++) {
			foreach (string n in new[] { "Icon", "Get", "Keep", "DropPos" }) Scene.Add(r + "/Treasure/" + i + "/" + n);
			foreach (string n in new[] { "JP0", "EN0" }) Scene.Add(r + "/Treasure/" + i + "/" + n, typeof(TextMesh));
		}
		Scene.Add(r + "/Clear/Clear", typeof(Animation));
		for (int i = 0; i < 3; i++) Scene.Add(r + "/Clear/particle" + i, typeof(ParticleSystemRenderer), typeof(ParticleSystem));
		foreach (string n in new[] { "Bonus", "Exit" }) Scene.Add(r + "/" + n, typeof(Animation), typeof(BoxCollider2D)).SetActive(false);
		Scene.Add(Hold("Game/Battle/Effect/Warning") + "/1", typeof(SpriteRenderer));
		Scene.Add(g + "/GameOver", typeof(GameOver), typeof(Animation), typeof(SpriteRenderer));
		Scene.Add(d + "Notice/ConsumeNum", typeof(DrawNumber));
		Scene.Add(d + "Candy", typeof(DrawNumber));
		foreach (string n in new[] { "PurchaseCandy", "OK", "Cancel", "Dialog2/OK(Dialog2)", "Dialog2/Cancel(Dialog2)" }) Scene.Add(d + n, typeof(Animation), typeof(BoxCollider2D));
		Scene.Add(d + "Dialog2/Message", typeof(TextMesh));
		Scene.Add(g + "/Dialog", typeof(DialogShop)).SetActive(false);
		Scene.Add(d + "Dialog2").SetActive(false);
		Scene.Add(Hold("Game/Battle/MyChar/MyCharSoul") + "/1", typeof(Animator));
		foreach (string n in new[] { "Game/Battle/MyChar/Angel0", "Game/Battle/MyChar/Angel1", "System/ThankYouPurchase", "System/ShortCash" }) Scene.Prefab(n);
	}

	// After Build: the battle tutorial's enemies (TutorialKurokishi fires TutorialTornado), its skills, Zukin and its pictures.
	public static void Tutorial()
	{
		foreach (string n in new[] { "TutorialMeikyu0", "TutorialDragon" }) Enemy(n);
		Enemy("TutorialKurokishi", null, null, typeof(TutorialTornado));
		foreach (string id in new[] { "0050", "0051", "0052" }) Skill<CmdContinuous>(id, ITEM_TYPE.SKILL);
		Scene.Prefab("Game/Battle/BG/BGTown0");
		Scene.Prefab("Game/Battle/BG/FGTown0");
		Scene.Add(Hold("Game/Battle/MyChar/Zukin") + "/1", typeof(Animator));
		Scene.Add(Hold("Game/Battle/Tutorial/TutorialFinger") + "/1", typeof(Animator));
		foreach (string n in new[] { "LShape", "Emphasis", "RedPiece", "GreenPiece", "BluePiece", "TargetMarker" }) Scene.Prefab("Game/Battle/Tutorial/" + n);
		foreach (string n in new[] { "0", "1" }) Scene.Add("Game/Battle/Effect/TargetMarker/" + n);
		Scene.Prefab("Game/Battle/Tutorial/TutorialGameOver", typeof(TutorialGameOver));
	}

	static string Hold(string path) { Scene.Prefab(path); return path; }

	// On the map of a world, the player enters mission `name` (of `areas` battle areas): Game.StartGame, until pieces move.
	public static void Start(int world = 1, string name = "1", int areas = 3, Action before = null)
	{
		Transform root = Scene.Root.transform;
		main m = root.GetComponent<main>();
		m.isTutorialDone = true;
		main.CurrentWorld = main.UnlockedWorld = world;
		main.Scene = SCENE_ID.MAP;
		root.FindChild("Game").gameObject.SetActive(true);
		root.GetComponent<Utility>().SetActiveInChildren(root.FindChild("Game"), new[] { "Map", "Event" });
		Transform w = root.FindChild("Game/Map/World/1");
		w.name = world.ToString();
		Mission = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Game/Map/World/Mission"));
		Mission.name = name;
		Mission.transform.parent = w;
		MapMission mm = Mission.GetComponent<MapMission>();
		int idx = int.Parse(name);
		mm.ClearSaveNum = idx - 1;
		mm.SetupMission(idx, w);
		mm.BattleAreaNum = areas;
		if (before != null) before();
		Engine.Frame();
		root.FindChild("Game").GetComponent<Game>().StartGame(Mission);
		Begun();
	}

	// The map of world 1 (built with Build(more, true)); MyChar's mission `name` is entered through its dialog's OK.
	public static void FromMap(string name = "1")
	{
		Scene.Root.GetComponent<main>().isTutorialDone = true;
		Get<Map>("Game/Map").StartMap();
		Engine.Run(2);
		Mission = Scene.Root.transform.FindChild("Game/Map/World/1/" + name).gameObject;
		Mission.GetComponent<MapPath>().StartDialog();
		Engine.Frame();
		Scene.Tap("UICameraPos/UI/Map/Dialog/OK");
		Begun();
	}

	static void Begun()
	{
		Transform root = Scene.Root.transform;
		Btl = root.FindChild("Game/Battle").GetComponent<Battle>();
		Me = root.FindChild("Game/Battle/MyChar").GetComponent<MyChar>();
		Pzl = root.FindChild("Game/Puzzle").GetComponent<Puzzle>();
		Animate(3, () => !Pzl.lockPieceMove && Me.transform.position.x >= -0.4f);
	}

	// The next battle area, as BattleBG starts it once the area's enemies have gone.
	public static void NextArea()
	{
		Scene.Root.GetComponent<Utility>().DestroyFolder(Scene.Root.transform.FindChild("Game/Battle/Enemy"));
		Engine.Frame();
		Btl.StartNextBattleScene();
		Animate(1);
	}

	// A coroutine of the game run to its end, with the animations.
	public static bool Run(IEnumerator routine, float seconds = 10)
	{
		bool done = false;
		Me.StartCoroutine(Then(routine, () => done = true));
		return Animate(seconds, () => done);
	}

	static IEnumerator Then(IEnumerator routine, Action after)
	{
		yield return Me.StartCoroutine(routine);
		after();
	}

	// Frames, with the animation events the battle waits on; until `done` or the time is up.
	public static bool Animate(float seconds, Func<bool> done = null)
	{
		for (int f = 0; f < seconds * 60; f++) {
			if (done != null && done()) return true;
			Events();
			Engine.Frame();
		}
		return done == null || done();
	}

	static bool Fired(Animator a, string trigger)
	{
		if (!a.GetBool(trigger)) return false;
		a.SetBool(trigger, false);
		return true;
	}

	static void Events()
	{
		Transform root = Scene.Root.transform;
		Transform me = root.FindChild("Game/Battle/MyChar/1");
		if (Fired(me.GetComponent<Animator>(), "Fire")) me.SendMessage("FireShot");
		foreach (Transform e in root.FindChild("Game/Battle/Enemy")) {
			EnemyBase eb = e.GetComponent<EnemyBase>();
			Animator a = e.FindChild("1").GetComponent<Animator>();
			if (eb && Fired(a, "Dead")) a.SendMessage("SendDestroyMessageToBattle");
			if (eb && (Fired(a, eb.AttackAnim) || eb is BossBase && Fired(a, ((BossBase)eb).SpecialAttackAnim))) a.SendMessage("SendFire");
		}
		foreach (Transform s in root.FindChild("Game/Battle/Weapon")) {
			Transform one = s.FindChild("1");
			if (!one || !s.gameObject.activeSelf) continue;
			if (one.GetComponent<Needle>()) one.SendMessage("SetFireFlag");
			if (one.GetComponent<Animator>() && Fired(one.GetComponent<Animator>(), "Hit")) one.SendMessage("DestroyParent");
		}
		foreach (Transform p in root.FindChild("Game/Puzzle/Pieces")) {
			Animator a = p.GetComponent<Animator>();
			bool gone = false;
			for (int i = 0; i < 6; i++) gone |= a.GetBool("Disappear" + i);
			a.Play(gone ? "PieceDisappear" : "Piece");
		}
	}

	// The board as codes by row from the bottom (index y * 6 + x).
	public static void Board(params int[] codes)
	{
		Transform pieces = Scene.Root.transform.FindChild("Game/Puzzle/Pieces");
		for (int i = 0; i < 30; i++) {
			pieces.FindChild("Piece" + i).GetComponent<Piece>().SetupPiece(i % 6, i / 6, codes[i]);
			Pzl.PieceList[i] = codes[i];
		}
	}

	// A finger drags the piece at (x, y) one place over by (dx, dy) and lets go.
	public static void Swipe(int x, int y, int dx, int dy)
	{
		Camera cam = Scene.Root.transform.FindChild("PuzzleCameraPos/PuzzleCamera").GetComponent<Camera>();
		Vector3 at = Pzl.GetPiecePosition(x, y, Scene.Root.transform.FindChild("Game/Puzzle/Pieces"));
		Input.Press(cam.WorldToScreenPoint(at));
		Engine.Frame();
		Input.Move(cam.WorldToScreenPoint(at + new Vector3(dx * 0.2f, dy * 0.2f, 0)));
		Animate(0.3f);
		Input.Release();
		Engine.Frame();
	}

	public static T Get<T>(string path) where T : Component { return Launch.Get<T>(path); }
}
