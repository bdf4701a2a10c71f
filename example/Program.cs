// Launches Puzzle Journey as a phone would: the scene's objects, then the engine's frame loop, and a finger's steps.
// The steps are the arguments, or with none the lines of standard input, each followed by a second of play:
//   Start, OK, UICameraPos/UI/Tray/TrayButton   a tap on the object of that name or path (waited for up to 3 seconds)
//   Back                                        the phone's Back key
//   tap                                         a tap where nothing is, as a talk window waits for
//   map:x,y                                     a tap at a point of the map (world units)
//   drag:x,y,right                              a puzzle piece (column x, row y from the bottom) dragged to its neighbour
//   swipe:Field,1,0.5                           a finger pressed on that object and moved so far in its camera's world units
//   wait:5                                      the game runs for so many seconds
//   dotnet run --project example -- TrayButton Twitter Back
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Main builds the scene, waits for the save to load and then plays each step. Do carries out a
/// step and gives a second of play, and Show prints what the screen then shows.
/// </summary>
public static class Program
{
	/// <summary>
	/// Scene.Build sets Scene.Root, so any lookup through Root before Main has built the scene
	/// throws a NullReferenceException.
	/// </summary>
	static Transform Root { get { return Scene.Root.transform; } }

	public static void Main(string[] args)
	{
		// steps and what is printed read numbers alike on a phone of any language
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// The save file is only reported here, once before the run and once after it; its
		// existence tells a first run from a resumed one.
		string prefs = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		Console.WriteLine("== Puzzle Journey: " + (File.Exists(prefs) ? "saved data at " : "first run, no save at ") + prefs);
		Scene.Build();
		// Start-up runs until the save component finishes loading, for at most ten seconds. Show
		// reads the loaded coin, candy and level, so it must not run before this.
		Engine.RunUntil(() => !Scene.Root.GetComponent<save>().isLoadingStrage, 10);
		// One more second lets the title settle before the first Show.
		Engine.Run(1);
		Show();
		// Lines is lazy, so standard input is read one step at a time and each step's state is
		// printed before the next line is typed.
		IEnumerable<string> steps = args.Length > 0 ? args : Lines();
		foreach (string step in steps) {
			if (step.Trim() == string.Empty || step.StartsWith("#")) continue;
			Console.WriteLine("== " + step.Trim());
			// The state is printed only after a step that worked. A tap that found nothing prints
			// its own line and gets no second of play.
			if (Do(step.Trim())) Show();
		}
		Console.WriteLine("== saved to " + prefs + (File.Exists(prefs) ? "" : " (nothing saved)"));
	}

	static IEnumerable<string> Lines()
	{
		string line;
		while ((line = Console.ReadLine()) != null) yield return line;
	}

	// One step and a second of play; false if it could not be done.
	static bool Do(string step)
	{
		// Everything after the first colon is split on commas, so "drag:2,3,right" gives
		// ["2","3","right"]. A step with no colon, such as a bare object name, gives an empty
		// array.
		string[] arg = step.Contains(":") ? step.Substring(step.IndexOf(':') + 1).Split(',') : new string[0];
		// The exact words Back and tap are checked before the prefixes. Anything left over is an
		// object name or path, or a swipe.
		if (step == "Back") Scene.Back();
		else if (step == "tap") Scene.TapNothing();
		else if (step.StartsWith("wait:")) Engine.Run(float.Parse(arg[0]));
		else if (step.StartsWith("map:")) Scene.TapWorld(new Vector3(float.Parse(arg[0]), float.Parse(arg[1]), 0));
		else if (step.StartsWith("drag:")) {
			string to = arg[2];
			// The direction word sets the dx, dy unit step: "right" gives (1, 0) and "down" gives
			// (0, -1). An unknown word gives (0, 0), a press and release in place.
			Scene.Drag(int.Parse(arg[0]), int.Parse(arg[1]), to == "left" ? -1 : to == "right" ? 1 : 0, to == "up" ? 1 : to == "down" ? -1 : 0);
		}
		else {
			// For "swipe:Field,1,0.5" the name is Field and the distances are 1 and 0.5. path is
			// set inside the lambda below, so it keeps the result of the last try.
			string name = step.StartsWith("swipe:") ? arg[0] : step, path = null;
			// Looking up again while the game runs lets an object that appears only after an
			// animation, such as a dialog's OK, still be found within three seconds.
			Engine.RunUntil(() => (path = PathOf(name)) != null, 3);
			if (path == null) {
				Console.WriteLine("== nothing to tap named " + name);
				return false;
			}
			if (step.StartsWith("swipe:")) Scene.Swipe(path, float.Parse(arg[1]), float.Parse(arg[2]));
			else Scene.Tap(path);
		}
		// Queued animation messages in Animations fire 0.2 to 1 second after their clip starts, so
		// most land within this second. The game over's 2.5 seconds needs a wait step.
		Engine.Run(1);
		return true;
	}

	// A path under Main as it is, or the first object so named that a finger can tap now.
	static string PathOf(string name)
	{
		Transform t = Root.FindChild(name);
		// A path with a slash is used as it stands, if it exists and can be tapped now. A bare
		// name is searched for through the whole scene.
		if (name.Contains("/")) return t && Tappable(t) ? name : null;
		return Find(Root, name, string.Empty);
	}

	static bool Tappable(Transform t)
	{
		Collider2D c = t.GetComponent<Collider2D>();
		// A finger can hit only an object that is active and has an enabled 2D collider.
		// Scene.Setup gives each BoxCollider2D its own small spot for this.
		return t.gameObject.activeInHierarchy && c && c.enabled;
	}

	/// <summary>
	/// The search is depth first in child order and skips inactive subtrees whole, so the first
	/// active, tappable match wins. It returns a path relative to Main, such as
	/// UICameraPos/UI/Tray/TrayButton.
	/// </summary>
	static string Find(Transform t, string name, string path)
	{
		foreach (Transform c in t) {
			if (!c.gameObject.activeInHierarchy) continue;
			string p = path + c.name;
			if (c.name == name && Tappable(c)) return p;
			string found = Find(c, name, p + "/");
			if (found != null) return found;
		}
		return null;
	}

	static bool On(string path)
	{
		// A missing object counts as off and does not throw, so Show can test any optional window.
		Transform t = Root.FindChild(path);
		return t && t.gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Newlines are flattened so each message stays on one printed line. A missing object throws
	/// here, so callers check On first wherever a window may be absent.
	/// </summary>
	static string Text(string path) { return Root.FindChild(path).GetComponent<TextMesh>().text.Replace("\n", " "); }

	// What the screen shows, for the scene that is up.
	static void Show()
	{
		// The first block depends on main.Scene: title, achievements, map or, for any other scene,
		// the battle. Overlays such as talk, shop and notices are printed after it for every
		// scene.
		main m = Scene.Root.GetComponent<main>();
		string wallet = "coin " + Scene.Number("UICameraPos/UI/Coin") + "  candy " + Scene.Number("UICameraPos/UI/Candy") + "  level " + Scene.Number("UICameraPos/UI/Level");
		if (main.Scene == SCENE_ID.TITLE) {
			Console.WriteLine("== title: player \"" + Text("Menu/Title/TitleName/UserName") + "\"  " + wallet
				+ "  | tray " + (Root.FindChild("UICameraPos/UI/Tray").GetComponent<TrayMenu>().isOpen ? "open" : "closed")
				+ "  language " + (m.Japanese ? "Japanese" : "English") + "  Google \"" + Text("UICameraPos/UI/Tray/GoogleSignIn/Text") + "\"");
		} else if (main.Scene == SCENE_ID.ACHIEVE) {
			Console.WriteLine("== achievements: level " + Scene.Number("Menu/Achieve/Level") + ", unlocked "
				+ string.Join(" ", Root.FindChild("Menu/Achieve/AchieveList").Cast<Transform>().Where(a => a.GetComponent<AchiList>().isAchieve).Select(a => a.name)));
		} else if (main.Scene == SCENE_ID.MAP) {
			Transform me = Root.FindChild("Game/Map/MyChar");
			MapMyChar scrMe = me.GetComponent<MapMyChar>();
			Transform cam = Root.FindChild("GameCameraPos");
			Console.WriteLine("== map: world " + main.CurrentWorld + "  MyChar at " + At(me) + (scrMe.ArrivedTarget ? " at " + scrMe.ArrivedTarget.name : "")
				+ "  next " + Root.FindChild("Game/Map").GetComponent<Map>().NextMissionFocus + "  camera at " + At(cam)
				+ " zoom " + cam.FindChild("GameCamera").GetComponent<Camera>().orthographicSize.ToString("0.00") + "  " + wallet);
			Transform world = Root.FindChild("Game/Map/World/" + main.CurrentWorld);
			// Gates that are null or destroyed are dropped before they are printed.
			if (world) Console.WriteLine("   gates: " + string.Join("  ", world.GetComponent<WorldBase>().MissionObj.Where(g => g).Select(Gate)));
			foreach (string n in new[] { "Mission", "NextWorld", "BackWorld" }) if (On("UICameraPos/UI/Map/Dialog/Notice/" + n)) Console.WriteLine("   dialog: " + n + "?  OK / Cancel");
			if (On("UICameraPos/UI/Map/MenuList/SkillSet")) Console.WriteLine("   menu: " + string.Join("  ", Root.FindChild("UICameraPos/UI/Map/MenuList").Cast<Transform>()
				.Select(t => t.name + (t.GetComponent<Collider2D>().enabled ? "" : " locked"))));
		} else {
			Battle btl = Root.FindChild("Game/Battle").GetComponent<Battle>();
			Puzzle pzl = Root.FindChild("Game/Puzzle").GetComponent<Puzzle>();
			MyChar me = btl.transform.FindChild("MyChar").GetComponent<MyChar>();
			Console.WriteLine("== battle: area " + (btl.BattleArea + 1) + "  MyChar life " + (me.HPGauge ? me.HPGauge.Value + "/" + me.HPGauge.MaxValue : "-")
				+ (pzl.lockPieceMove ? "  (wait)" : "  (your move)") + "  " + wallet);
			for (int i = 0; i < btl.Enemy.Length; i++) if (btl.Enemy[i] && btl.EnemyHP[i]) Console.WriteLine("   enemy " + btl.Enemy[i].name + " life " + btl.EnemyHP[i].Value + "/" + btl.EnemyHP[i].MaxValue + " turn " + btl.Enemy[i].GetComponent<EnemyBase>().Turn);
			string g = "UICameraPos/UI/Game/";
			Console.WriteLine("   gauges: single " + Root.FindChild(g + "GaugeSingle").GetComponent<Gauge>().Value + "  multi " + Root.FindChild(g + "GaugeMulti").GetComponent<Gauge>().Value
				+ "  skills " + string.Join(" ", Enumerable.Range(0, 3).Select(i => Root.FindChild(g + "GaugeSkill/Gauge" + i).GetComponent<Gauge>().Value)));
			// The board has 6 columns and 5 rows, stored row by row from the bottom. Column 2, row
			// 3 is index 3*6+2 = 20. The top row is printed first, so the picture matches drag's
			// coordinates.
			for (int y = 4; y >= 0; y--) Console.WriteLine("   " + y + " | " + string.Join(" ", Enumerable.Range(0, 6).Select(x => pzl.PieceList[y * 6 + x].ToString())));
			Console.WriteLine("     +------------  (columns 0-5)");
			if (On(g + "PuzzleResult")) Console.WriteLine("   result: score " + Scene.Number(g + "PuzzleResult/TotalScore/Score")
				+ (On(g + "PuzzleResult/Bonus") ? "  Bonus" : "") + (On(g + "PuzzleResult/Exit") ? "  Exit" : ""));
			// Dialog2 is tested before Dialog, because Dialog2 sits under Dialog and On(Dialog)
			// would hold for both.
			if (On(g + "Effect/GameOver/Dialog/Dialog2")) Console.WriteLine("   game over: " + Text(g + "Effect/GameOver/Dialog/Dialog2/Message") + "  OK(Dialog2) / Cancel(Dialog2)");
			else if (On(g + "Effect/GameOver/Dialog")) Console.WriteLine("   game over: continue for " + Scene.Number(g + "Effect/GameOver/Dialog/Notice/ConsumeNum") + " candy (have "
				+ Scene.Number(g + "Effect/GameOver/Dialog/Candy") + ")?  OK / Cancel / PurchaseCandy");
			else if (On(g + "Effect/GameOver")) Console.WriteLine("   game over");
		}
		// The message shows in either of two text objects; the red one is read when the plain one
		// is off.
		if (On("UICameraPos/SpecialInfo")) Console.WriteLine("   says: " + Text(On("UICameraPos/SpecialInfo/Message") ? "UICameraPos/SpecialInfo/Message" : "UICameraPos/SpecialInfo/MessageRed"));
		foreach (string win in new[] { "TalkLeft", "TalkCenter" }) if (On("UICameraPos/" + win)) Console.WriteLine("   talk: " + Text("UICameraPos/" + win + "/Message") + "  (tap)");
		if (On("UICameraPos/UI/Shop")) {
			Console.WriteLine("   shop: " + string.Join("  ", Root.FindChild("ITEM").Cast<Transform>().Where(t => t.gameObject.activeSelf && t.GetComponent<Item>())
				.Select(t => t.name + " " + t.GetComponent<Item>().PurchaseType.ToString().ToLower() + " " + t.GetComponent<Item>().Price)) + "  | Exit");
			if (On("UICameraPos/UI/Shop/PurchaseDialog")) Console.WriteLine("   purchase: " + string.Join(" ", new[] { "Success", "Failure", "OK", "Cancel" }.Where(n => On("UICameraPos/UI/Shop/PurchaseDialog/" + n)))
				+ (On("UICameraPos/UI/Shop/PurchaseDialog/Success") || On("UICameraPos/UI/Shop/PurchaseDialog/Failure") ? "  (tap)" : ""));
			if (On("UICameraPos/UI/Shop/SetSkillDialog")) Console.WriteLine("   equip in slot: 0 1 2");
		}
		foreach (string screen in new[] { "SetSkill", "AttackList", "Treasure" }) if (On("UICameraPos/UI/" + screen)) Console.WriteLine("   screen: " + screen
			+ "  items " + string.Join(" ", Root.FindChild("ITEM").Cast<Transform>().Where(t => t.gameObject.activeInHierarchy && t.GetComponent<Item>()).Select(t => t.name))
			+ (On("UICameraPos/UI/" + screen + "/Back(" + screen + ")") ? "  | Back(" + screen + ")" : ""));
		if (On("UICameraPos/UI/WorldMap")) {
			// The worlds are the grandchildren of Map (pages, then worlds) that carry a
			// WorldMapBase. Their names must parse as integers, or int.Parse below throws.
			Transform[] worlds = Root.FindChild("UICameraPos/UI/WorldMap/Map").Cast<Transform>()
				.SelectMany(page => page.Cast<Transform>()).Where(w => w.GetComponent<WorldMapBase>()).ToArray();
			Vector3 look = Root.FindChild("GameCameraPos").position;
			// A world whose number is above main.UnlockedWorld is marked locked. The focus is the
			// world nearest to the game camera's position.
			Console.WriteLine("   screen: WorldMap  worlds " + string.Join(" ", worlds.Select(w => w.name + (int.Parse(w.name) > main.UnlockedWorld ? " locked" : "")))
				+ (worlds.Length > 0 ? "  focus " + worlds.OrderBy(w => Vector2.Distance(w.position, look)).First().name : "")
				+ "  | " + (On("UICameraPos/UI/WorldMap/Go") ? "Go  " : "") + "Back");
		}
		foreach (string n in new[] { "ReviewInfo", "WarningReset" }) if (On("UICameraPos/UI/" + n)) Console.WriteLine("   notice: " + Text("UICameraPos/UI/" + n + "/Text") + "  "
			+ string.Join(" / ", new[] { "OK", "Cancel" }.Where(b => On("UICameraPos/UI/" + n + "/" + b))));
	}

	static string Gate(GameObject g)
	{
		MapPath p = g.GetComponent<MapPath>();
		// Cleared is tested first, so a cleared gate shows as cleared even if canEnterMission
		// would also hold.
		return g.name + (p.isCleared ? " cleared" : p.canEnterMission() ? " open" : " locked") + " " + At(g.transform);
	}

	/// <summary>
	/// With the invariant culture set in Main this always prints a point as the decimal sign, such
	/// as (1.50, -0.25).
	/// </summary>
	static string At(Transform t) { return "(" + t.position.x.ToString("0.00") + ", " + t.position.y.ToString("0.00") + ")"; }
}
