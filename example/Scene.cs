// The engine's part of a launch: the game's one scene, Main, built whole (title, map, battle and puzzle,
// tutorial, shop, menu screens, ITEM list), named as the code looks it up, with the game's own components
// on its objects and plain placeholder prefabs held under the Resources paths that the code loads; and taps
// on it through the engine's Input. No art: sprites are blank placeholders (digits are named so that what a
// DrawNumber shows can be read). The title's part is here; the map's, the battle's and the menus' beside it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
	public static GameObject Root;
	static int placed;

	const int UI = 5, GAME = 8, PUZZLE = 9;

	// What start-up looks up: path, then its components.
	static readonly object[][] StartUp = {
		new object[] { "System", typeof(GooglePGS), typeof(GMGameFeat), typeof(SoomStoreMain), typeof(InstallApp) },
		new object[] { "Menu/Title", typeof(Title) },
		new object[] { "Menu/Title/Start", typeof(BoxCollider2D) },
		new object[] { "Menu/Title/TitleName/UserName", typeof(TextMesh) },
		new object[] { "Menu/Title/TitleName/UserNameShadow0", typeof(TextMesh) },
		new object[] { "Menu/Title/TitleName/UserNameShadow1", typeof(TextMesh) },
		new object[] { "Menu/Title/TitleName/UserNameShadow2", typeof(TextMesh) },
		new object[] { "Menu/Title/TitleName/UserNameShadow3", typeof(TextMesh) },
		new object[] { "Menu/Title/ForYou", typeof(ForYou) },
		new object[] { "Menu/Title/ForYou/GiftItem1", typeof(BoxCollider2D) },
		new object[] { "Menu/Title/ForYou/GiftItem2", typeof(BoxCollider2D) },
		new object[] { "Menu/Title/ForYou/GiftItem3", typeof(BoxCollider2D) },
		new object[] { "Menu/Title/ForYou/ForYouBG", typeof(BoxCollider2D) },
		new object[] { "Menu/Achieve", typeof(Achieve) },
		new object[] { "Menu/Achieve/AchieveList", typeof(AchieveList) },
		new object[] { "Menu/Achieve/Category", typeof(AchieveCategory) },
		new object[] { "Menu/Achieve/Level", typeof(DrawNumber) },
		new object[] { "Menu/Achieve/SwipeTop" },
		new object[] { "Menu/Achieve/SwipeBottom" },
		new object[] { "Menu/Achieve/Back", typeof(BoxCollider2D) },
		new object[] { "ITEM", typeof(ItemManager) },
		new object[] { "ITEM/Zukin" },
		new object[] { "ITEM/Guide" },
		new object[] { "GameCameraPos/GameCamera", typeof(Camera) },
		new object[] { "PuzzleCameraPos/PuzzleCamera", typeof(Camera) },
		new object[] { "PuzzleCameraPos/Fade", typeof(SpriteRenderer), typeof(fade) },
		new object[] { "UICameraPos/UICamera", typeof(Camera) },
		new object[] { "UICameraPos/Fade", typeof(SpriteRenderer), typeof(fade) },
		new object[] { "UICameraPos/AdStir", typeof(GMAdStir) },
		new object[] { "UICameraPos/AdStirForYou", typeof(GMAdStir), typeof(BoxCollider2D) },
		new object[] { "UICameraPos/AchieveInfo" },
		new object[] { "UICameraPos/UI/Tray", typeof(TrayMenu) },
		new object[] { "UICameraPos/UI/Tray/TrayButton", typeof(Animator), typeof(BoxCollider2D) },
		new object[] { "UICameraPos/UI/Tray/Achieve", typeof(Animation), typeof(BoxCollider2D) },
		new object[] { "UICameraPos/UI/Tray/Twitter", typeof(Animation), typeof(BoxCollider2D) },
		new object[] { "UICameraPos/UI/Tray/Facebook", typeof(Animation), typeof(BoxCollider2D) },
		new object[] { "UICameraPos/UI/Tray/Line", typeof(Animation), typeof(BoxCollider2D) },
		new object[] { "UICameraPos/UI/Tray/WebSite", typeof(Animation), typeof(BoxCollider2D) },
		new object[] { "UICameraPos/UI/Tray/Review", typeof(Animation), typeof(BoxCollider2D), typeof(Review) },
		new object[] { "UICameraPos/UI/Tray/ResetAllData", typeof(Animation), typeof(BoxCollider2D), typeof(ResetAllData) },
		new object[] { "UICameraPos/UI/Tray/Language/Language", typeof(Animator), typeof(BoxCollider2D), typeof(Language) },
		new object[] { "UICameraPos/UI/Tray/GoogleSignIn", typeof(Animator), typeof(BoxCollider2D), typeof(GoogleSignIn) },
		new object[] { "UICameraPos/UI/Tray/GoogleSignIn/Text", typeof(TextMesh) },
		new object[] { "UICameraPos/UI/Tray/GoogleSignIn/SignIn" },
		new object[] { "UICameraPos/UI/Tray/GoogleAchieve", typeof(Animator), typeof(BoxCollider2D), typeof(GoogleAchieve) },
		new object[] { "UICameraPos/UI/Tray/GoogleAchieve/SignIn" },
		new object[] { "UICameraPos/UI/Tray/GoogleLeaderBoard", typeof(Animator), typeof(BoxCollider2D), typeof(GoogleLeaderBoard) },
		new object[] { "UICameraPos/UI/Tray/GoogleLeaderBoard/SignIn" },
		new object[] { "UICameraPos/UI/Tray/Handle", typeof(BoxCollider2D) },
		new object[] { "UICameraPos/UI/Coin", typeof(DrawNumber) },
		new object[] { "UICameraPos/UI/Candy", typeof(DrawNumber) },
		new object[] { "UICameraPos/UI/Level", typeof(DrawNumber) },
		new object[] { "UICameraPos/UI/Level/ExpGauge/FG", typeof(SpriteRenderer) },
		new object[] { "UICameraPos/UI/Level/ExpGauge/Black", typeof(SpriteRenderer), typeof(Animator) },
		new object[] { "UICameraPos/UI/Level/ExpGauge", typeof(ExpGauge) },
		new object[] { "UICameraPos/UI/ItemListPos" },
		new object[] { "UICameraPos/UI/PurchasePos/PricePos" },
		new object[] { "UICameraPos/UI/Arrow/Up" },
		new object[] { "UICameraPos/UI/Arrow/Down" },
		new object[] { "UICameraPos/UI/Arrow/Left" },
		new object[] { "UICameraPos/UI/Arrow/Right" },
		new object[] { "UICameraPos/UI/Arrow/AchieveUp" },
		new object[] { "UICameraPos/UI/Arrow/AchieveDown" },
	};

	// The achievements, one or more of each kind that the code checks, with their Google ids; by name where the kind goes by name.
	static readonly string[][] Achievements = {
		new[] { "000" }, new[] { "010" }, new[] { "020" }, new[] { "030", "Boss2" }, new[] { "031", "Boss0" },
		new[] { "100" }, new[] { "110" }, new[] { "120" }, new[] { "130" }, new[] { "200" }, new[] { "210" },
		new[] { "220" }, new[] { "221" }, new[] { "222" }, new[] { "300", "0050" }, new[] { "302" }, new[] { "308" },
		new[] { "310", "2100" }, new[] { "320" }, new[] { "330" }, new[] { "400" }, new[] { "410" }, new[] { "411" },
		new[] { "420" }, new[] { "421" }, new[] { "422" }, new[] { "423" } };

	// The title's prefabs.
	static readonly object[][] Prefabs = {
		new object[] { "System/SpriteNum", typeof(SpriteRenderer) },
		new object[] { "System/Kamma", typeof(SpriteRenderer) },
		new object[] { "Menu/AwaGenerator", typeof(AwaGenerator) },
		new object[] { "Menu/Lemon", typeof(SpriteRenderer) },
		new object[] { "Menu/Rime", typeof(SpriteRenderer) },
		new object[] { "Menu/AchieveInfo", typeof(AchieveInfo) },
		new object[] { "Item/EquipIcon0" },
		new object[] { "Item/EquipIcon1" },
		new object[] { "Item/EquipIcon2" },
	};

	// The whole scene as it launches; `more` changes it before it wakes.
	public static GameObject Build(Action more = null)
	{
		// The engine, the held prefabs and the collider count all start afresh, so a second Build
		// makes the same scene as the first.
		Engine.Reset();
		Held.Clear();
		placed = 0;
		Root = new GameObject("Main");
		// Main stays inactive while it is built, so no component wakes before the whole scene and
		// `more` are in place; it is turned on last.
		Root.SetActive(false);
		foreach (Type t in new[] { typeof(input), typeof(main), typeof(Utility), typeof(save), typeof(crypt), typeof(resource), typeof(GrowData), typeof(Animations) }) Root.AddComponent(t);
		TitleScreen();
		MapScreens();
		BattleScreens();
		MenuScreens();
		Items();
		input scrInput = Root.GetComponent<input>();
		// These are masks with one bit per layer: UI 5 gives 32, GAME 8 gives 256 and PUZZLE 9
		// gives 512.
		scrInput.UILayer = 1 << UI;
		scrInput.GameLayer = 1 << GAME;
		scrInput.PuzzleLayer = 1 << PUZZLE;
		var digits = new Sprite[11];
		// Sprites 0 to 9 are named by their digit and index 10 by "."; Number reads these names
		// back.
		for (int i = 0; i < 11; i++) digits[i] = Blank(i < 10 ? i.ToString() : ".");
		resource res = Root.GetComponent<resource>();
		res.NumberSprite = digits;
		res.resourceTex = new Texture2D(100, 100);
		res.ParticleSprite = new Sprite[11];
		for (int i = 0; i < 11; i++) res.ParticleSprite[i] = Blank("Particle" + i);
		if (more != null) more();
		Root.SetActive(true);
		return Root;
	}

	static void TitleScreen()
	{
		foreach (object[] o in StartUp) Add(o);
		Root.transform.FindChild("UICameraPos/UI/Tray/Handle").tag = "TrayMenu";
		Root.transform.FindChild("UICameraPos/UI/Coin").GetComponent<DrawNumber>().Keta = 8;
		// the achievements lie where the UI camera moves to show them
		Root.transform.FindChild("Menu/Achieve").localPosition = new Vector3(2, 0, 0);
		foreach (string[] a in Achievements) {
			AchiList entry = AddAchievement(a[0]).GetComponent<AchiList>();
			entry.GoogleAchieveID = "CgkAchieve" + a[0];
			// A second entry becomes the goal text, so {"030", "Boss2"} gives GoalText "Boss2".
			if (a.Length > 1) entry.GoalText = a[1];
		}
		foreach (string a in new[] { "Awa", "AwaCoin", "AwaCandy" }) {
			Prefab("Menu/" + a);
			Add("Menu/" + a + "/1", typeof(Animator), typeof(BoxCollider2D), typeof(Awa)).tag = "Piece";
		}
		foreach (object[] o in Prefabs) Prefab((string)o[0], Types(o));
		Add("Menu/AchieveInfo/Pict");
		Prefab("Menu/GiftInfo");
		Add("Menu/GiftInfo/Icon");
		Add("Menu/GiftInfo/Message", typeof(TextMesh));
		Add("Menu/GiftInfo/particle", typeof(ParticleSystemRenderer));
		// the tray's notices, in front of the title's bubbles: text, OK and Cancel; the reset's OK comes later, and its done mark
		foreach (string n in new[] { "System/ReviewInfo", "System/WarningReset" }) {
			Prefab(n).transform.localPosition = new Vector3(0, 0, -1);
			Add(n + "/Text", typeof(TextMesh));
			Add(n + "/OK", typeof(Animation), typeof(BoxCollider2D));
			Add(n + "/Cancel", typeof(Animation), typeof(BoxCollider2D));
		}
		Add("System/WarningReset/OK").SetActive(false);
		Add("System/WarningReset/charDone").SetActive(false);
		for (int i = 0; i < 10; i++) Add("Menu/Title/ForYou/" + i);
		for (int i = 1; i <= 5; i++) Add("Menu/Achieve/Category/Cate" + i, typeof(Animation), typeof(BoxCollider2D)).tag = "Category";
		Root.transform.FindChild("Menu/Title").GetComponent<Title>().BGColor = new[] { Color.black, new Color(0.5f, 0.8f, 1f), new Color(1f, 0.8f, 0.5f) };
	}

	static Type[] Types(object[] o)
	{
		var types = new List<Type>();
		for (int i = 1; i < o.Length; i++) types.Add((Type)o[i]);
		return types.ToArray();
	}

	static GameObject Add(object[] o) { return Add((string)o[0], Types(o)); }

	// The object at path under Main (or under a held prefab when path starts with its Resources path), made as needed.
	public static GameObject Add(string path, params Type[] components)
	{
		Transform t = Root.transform;
		string rest = path;
		foreach (KeyValuePair<string, GameObject> held in Held) {
			// The slash keeps a held "Menu/Awa" from taking "Menu/AwaCoin/1"; only a path below a
			// held prefab goes under it.
			if (path.StartsWith(held.Key + "/")) { t = held.Value.transform; rest = path.Substring(held.Key.Length + 1); }
		}
		foreach (string part in rest.Split('/')) {
			Transform next = t.FindChild(part);
			// Parts that exist are reused; only missing ones are made, each at its parent's
			// origin.
			if (next == null) {
				next = new GameObject(part).transform;
				// Under Main only the top name decides the layer (Game, PuzzleCameraPos, or else
				// UI); deeper objects take their parent's layer.
				next.gameObject.layer = t == Root.transform ? LayerOf(part) : t.gameObject.layer;
				next.parent = t;
				next.localPosition = Vector3.zero;
			}
			t = next;
		}
		// Components are added on every call, so asking twice for one kind on the same path gives
		// two of them.
		foreach (Type c in components) Setup(t.gameObject.AddComponent(c));
		return t.gameObject;
	}

	// Components of the given kinds on the object at path, as Add makes them.
	public static T Add<T>(string path, params Type[] more) where T : Component
	{
		var types = new Type[more.Length + 1];
		types[0] = typeof(T);
		// T goes first, but GetComponent<T> returns the object's first of that kind, which may be
		// one that was there before.
		more.CopyTo(types, 1);
		return Add(path, types).GetComponent<T>();
	}

	static readonly Dictionary<string, GameObject> Held = new Dictionary<string, GameObject>();

	// A plain prefab held under a Resources path; its children are added with Add("<path>/...").
	public static GameObject Prefab(string resourcePath, params Type[] components)
	{
		// A prefab is named by the last part of its path, so "Menu/AchieveInfo" is called
		// AchieveInfo.
		var g = new GameObject(resourcePath.Substring(resourcePath.LastIndexOf('/') + 1));
		// Resources.Load of the path finds the prefab, and Held lets Add put its children under
		// it; holding a path again replaces the earlier entry in Held.
		Resources.Hold(resourcePath, g);
		Held[resourcePath] = g;
		// Prefabs under "Game/Puzzle" go on PUZZLE, other "Game" ones on GAME, and the rest on UI.
		g.layer = resourcePath.StartsWith("Game/Puzzle") ? PUZZLE : resourcePath.StartsWith("Game") ? GAME : UI;
		foreach (Type c in components) Setup(g.AddComponent(c));
		return g;
	}

	static string Hold(string path) { Prefab(path); return path; }

	static int LayerOf(string top)
	{
		if (top == "Game") return GAME;
		if (top == "PuzzleCameraPos") return PUZZLE;
		return UI;
	}

	// Engine components as a scene would give them: art as blank placeholders, cameras back from the scene,
	// and every collider small and in a place of its own (in a prefab, beside the prefab's others), so that a tap finds it.
	static void Setup(Component c)
	{
		if (c is SpriteRenderer) ((SpriteRenderer)c).sprite = Blank(c.name);
		if (c is Animation) ((Animation)c).clip = new AnimationClip { name = c.name };
		// The camera stands 10 back from its holder, so objects at z 0 lie in its view.
		if (c is Camera) c.transform.localPosition = new Vector3(0, 0, -10);
		if (c is BoxCollider2D) {
			((BoxCollider2D)c).size = new Vector2(0.1f, 0.1f);
			if (c.transform.root == Root.transform) {
				// Colliders under Main lie on a grid of 20 to a row, 0.25 apart, starting from
				// (-2.4, -4.5) and keeping their z: the 6th is at (-1.15, -4.5) and the 21st at
				// (-2.4, -4.25).
				c.transform.position = new Vector3(-2.4f + placed % 20 * 0.25f, -4.5f + placed / 20 * 0.25f, c.transform.position.z);
				placed++;
			} else {
				// The count takes in this new collider too, so the prefab's first collider lies at
				// its origin and the second 0.25 to the right.
				c.transform.localPosition = new Vector3(0.25f * (Colliders(c.transform.root) - 1), 0, 0);
			}
		}
	}

	static int Colliders(Transform t)
	{
		int n = t.GetComponent<BoxCollider2D>() ? 1 : 0;
		foreach (Transform c in t) n += Colliders(c);
		return n;
	}

	public static Sprite Blank(string name)
	{
		return new Sprite { name = name, rect = new Rect(0, 0, 100, 100), textureRect = new Rect(0, 0, 100, 100) };
	}

	// An achievement as the list holds it.
	public static GameObject AddAchievement(string id)
	{
		string p = "Menu/Achieve/AchieveList/" + id;
		GameObject g = Add(p, typeof(BoxCollider2D), typeof(AchiList));
		g.tag = "AchieveList";
		g.GetComponent<AchiList>().Goal = 1;
		Add(p + "/Torophy", typeof(Animator));
		Add(p + "/Normal/NumGoal", typeof(DrawNumber));
		foreach (string n in new[] { "Hatena", "Icon", "Painting" }) Add(p + "/Normal/" + n);
		Add(p + "/Normal/Title", typeof(TextMesh));
		Add(p + "/Progress/NumCurrent", typeof(DrawNumber));
		Add(p + "/Progress/NumGoal", typeof(DrawNumber));
		return g;
	}

	// The camera whose layer the object is on: the one the game's input looks through for it.
	static Camera CameraOf(GameObject g)
	{
		string cam = g.layer == PUZZLE ? "PuzzleCameraPos/PuzzleCamera" : g.layer == GAME ? "GameCameraPos/GameCamera" : "UICameraPos/UICamera";
		return Root.transform.FindChild(cam).GetComponent<Camera>();
	}

	// A finger on the phone: press at a screen point, let go a frame later, and let the game take it.
	public static void Tap(Vector3 screenPoint)
	{
		Input.Press(screenPoint);
		Engine.Frame();
		// Press and release are a frame apart; the two frames after let the game take the release
		// before the next step.
		Input.Release();
		Engine.Frame();
		Engine.Frame();
	}

	// A tap on the object's collider.
	public static void Tap(string path)
	{
		Transform t = Root.transform.FindChild(path);
		// A missing path throws rather than tapping nowhere.
		if (t == null) throw new ArgumentException("no object " + path);
		Tap(CameraOf(t.gameObject).WorldToScreenPoint(t.position));
	}

	// A tap where nothing is, as a talk window waits for: the screen's top corner.
	public static void TapNothing() { Tap(new Vector3(360, 1270, 0)); }

	// A tap on the map at a point of the world, through the game's camera.
	public static void TapWorld(Vector3 p) { Tap(CameraOf(Root.transform.FindChild("Game").gameObject).WorldToScreenPoint(p)); }

	// A finger drags the puzzle piece at column x, row y one place over by (dx, dy) and lets go.
	public static void Drag(int x, int y, int dx, int dy)
	{
		Camera cam = Root.transform.FindChild("PuzzleCameraPos/PuzzleCamera").GetComponent<Camera>();
		Transform pieces = Root.transform.FindChild("Game/Puzzle/Pieces");
		Vector3 at = Root.transform.FindChild("Game/Puzzle").GetComponent<Puzzle>().GetPiecePosition(x, y, pieces);
		Input.Press(cam.WorldToScreenPoint(at));
		Engine.Frame();
		// The finger moves 0.2 world units toward the neighbour and holds for 0.3 seconds before
		// letting go.
		Input.Move(cam.WorldToScreenPoint(at + new Vector3(dx * 0.2f, dy * 0.2f, 0)));
		Engine.Run(0.3f);
		Input.Release();
		Engine.Frame();
	}

	// A finger pressed on the object at path (at the screen's centre if the object's own point is off the screen,
	// as for a field that fills it), moved by (dx, dy) in that object's camera's world units, and let go.
	public static void Swipe(string path, float dx, float dy)
	{
		Transform t = Root.transform.FindChild(path);
		Camera cam = CameraOf(t.gameObject);
		Vector3 from = cam.WorldToScreenPoint(t.position);
		if (from.x < 0 || from.x > Screen.width || from.y < 0 || from.y > Screen.height) from = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		// The move is the difference of two projections, so a world distance becomes a screen
		// distance whatever the starting point.
		Vector3 by = cam.WorldToScreenPoint(t.position + new Vector3(dx, dy, 0)) - cam.WorldToScreenPoint(t.position);
		Input.Press(from);
		Engine.Frame();
		// The finger makes ten even moves, one a frame, so the 5th move is halfway.
		for (int i = 1; i <= 10; i++) {
			Input.Move(from + by * (i / 10f));
			Engine.Frame();
		}
		Input.Release();
		Engine.Frame();
	}

	// The phone's Back key.
	public static void Back()
	{
		// On Android the Back key reaches Unity as Escape.
		Input.PressKey(KeyCode.Escape);
		Engine.Frame();
		Engine.Frame();
	}

	// The number that a DrawNumber shows, read from its digit sprites.
	public static string Number(string path)
	{
		string shown = string.Empty;
		foreach (Transform t in Root.transform.FindChild(path)) {
			SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
			// Digits are read in child order, skipping inactive ones, ones with no sprite and
			// kamma marks; a missing path throws.
			if (t.gameObject.activeSelf && sr && sr.sprite && !t.name.StartsWith("kamma")) shown += sr.sprite.name;
		}
		return shown;
	}
}
