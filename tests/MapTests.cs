/*
 * Tests for the world map scene. Each test calls MapScene.Start, which relaunches the title in a
 * fresh temporary data folder with reset statics. It then opens the map with a chosen tutorial
 * flag, current and unlocked world, and number of cleared missions. From there a test taps, swipes
 * or calls map components directly, advances the engine by frames or time, and asserts on the
 * hierarchy, component flags and the statics of main. Because tests share those statics, the
 * assembly disables parallel runs. Most tests end by checking that Engine.Errors stayed empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MapTests
{
	/// <summary>
	/// Prefix for the map's UI under the UI camera; callers append a child path to it.
	/// </summary>
	const string UI = "UICameraPos/UI/Map/";

	/// <summary>
	/// Reads main.CurrentWorld at each call, so after a world switch the same name resolves in the
	/// new world: with CurrentWorld 2, W("Start") looks up "Game/Map/World/2/Start".
	/// </summary>
	static Transform W(string child) { return MapScene.Find("Game/Map/World/" + main.CurrentWorld + "/" + child); }
	/// <summary>
	/// Uses activeInHierarchy, so an object whose own flag is on still reads false under an
	/// inactive parent; a path that is not found fails the test instead of returning false.
	/// </summary>
	static bool On(string path) { return MapScene.Find(path).gameObject.activeInHierarchy; }
	/// <summary>
	/// Text of a talk window's message; the left window is the default, and TalkCenter is also
	/// used.
	/// </summary>
	static string Talk(string win = "TalkLeft") { return MapScene.Find("UICameraPos/" + win + "/Message").GetComponent<TextMesh>().text; }
	static WorldBase World() { return MapScene.Find("Game/Map/World/" + main.CurrentWorld).GetComponent<WorldBase>(); }
	/// <summary>
	/// Waits, with a limit of 15, until the window is up and shows exactly this line; the line
	/// itself is the failure message.
	/// </summary>
	static void Say(string line, string win = "TalkLeft") { Assert.True(Engine.RunUntil(() => On("UICameraPos/" + win) && Talk(win) == line, 15), line); }
	/// <summary>
	/// The game camera, whose orthographicSize is the map zoom.
	/// </summary>
	static Camera Cam() { return Launch.Get<Camera>("GameCameraPos/GameCamera"); }

	// the map of world 1 made from its prefabs: start, 4-7 missions, goal, paths, parts, clouds; MyChar at the start
	[Fact]
	public void EnterMapMakesTheWorld()
	{
		MapScene.Start();
		WorldBase world = World();
		Assert.Equal(SCENE_ID.MAP, main.Scene);
		// MissionNum counts Start and Goal too, so 6 to 9 entries means 4 to 7 missions between
		// them.
		Assert.InRange(world.MissionNum, 6, 9);
		Assert.Equal("Start", world.MissionObj[0].name);
		Assert.Equal("Goal", world.MissionObj[world.MissionNum - 1].name);
		// Skips index 0 (Start) and the last index (Goal), checking only the numbered missions.
		for (int i = 1; i < world.MissionNum - 1; i++) {
			MapMission m = world.MissionObj[i].GetComponent<MapMission>();
			Assert.Equal(i.ToString(), m.name);
			Assert.InRange(m.BattleAreaNum, 3, 4);
			Assert.Contains(m.BattleBGName, new[] { "BGCastle0", "BGCave0", "BGField0", "BGTower0", "BGMountain0" });
			Assert.NotNull(m.transform.FindChild("Icon"));
			// Each mission links back to the entry before it, and the path leaving that entry has
			// exactly 9 pieces.
			Assert.Same(world.MissionObj[i - 1], m.PreviousMission);
			Assert.Equal(9, world.MissionObj[i - 1].transform.FindChild("Path").childCount());
		}
		Transform parts = W("MapObj");
		Assert.True(parts.childCount() > 20);
		Assert.True(W("MapObj/Cloud").childCount() > 0);
		// No part other than a cloud may sit in a box around any mission with an enabled collider:
		// within 0.45 on x, and from 0.85 below to 0.25 above. A part 0.3 right and 0.1 above a
		// mission fails.
		foreach (Transform p in parts) {
			foreach (GameObject m in world.MissionObj) {
				Vector3 d = p.position - m.transform.position;
				Assert.False(p.name != "Cloud" && m.GetComponent<BoxCollider2D>().enabled && Math.Abs(d.x) < 0.45f && d.y > -0.85f && d.y < 0.25f, p.name + " on " + m.name);
			}
		}
		Transform me = MapScene.Find("Game/Map/MyChar");
		Assert.True(Vector2.Distance(me.position, W("Start").position) < 0.3f);
		Assert.True(Vector2.Distance(MapScene.Find("Game/Map/Shop").position, me.position) < 0.3f);
		// In world 1 the start's collider is off, while in world 2 it is on (see
		// LocksFollowClearedMissionsAndWorlds).
		Assert.False(W("Start").GetComponent<BoxCollider2D>().enabled);
		Assert.Equal("1", Scene.Number(UI + "MapInfo/WorldName/Num"));
		// Menu and zoom are up; the title, tray and item screens are hidden.
		Assert.True(On(UI + "Menu") && On(UI + "Zoom") && !On("Menu/Title") && !On("UICameraPos/UI/Tray") && !On("ITEM"));
		Assert.Empty(Engine.Errors);
	}

	// a tap on the field puts the flag there and MyChar walks to it; a tap on the next mission walks to it and asks
	[Fact]
	public void WalkToFlagThenToMissionOpensItsDialog()
	{
		MapScene.Start();
		Transform me = MapScene.Find("Game/Map/MyChar"), flag = MapScene.Find("Game/Map/Flag");
		// Target is 0.3 right and 0.2 up from MyChar, a short walk that finishes within the
		// following 3 seconds.
		Vector3 to = me.position + new Vector3(0.3f, 0.2f, 0);
		Scene.TapWorld(to);
		Assert.True(flag.gameObject.activeSelf);
		Engine.Run(3);
		// The flag hides once MyChar arrives.
		Assert.False(flag.gameObject.activeSelf);
		Assert.True(Vector2.Distance(me.position, to) < 0.02f);
		// The shop stays with MyChar, within 0.25.
		Assert.True(Vector2.Distance(MapScene.Find("Game/Map/Shop").position, me.position) < 0.25f);
		Scene.TapWorld(W("1").position);
		// The walk to mission 1 may take up to 20 before the dialog appears.
		Assert.True(Engine.RunUntil(() => On(UI + "Dialog"), 20));
		Assert.True(On(UI + "Dialog/Notice/Mission") && !On(UI + "Dialog/Notice/NextWorld"));
		// Mission 1 opens even with nothing cleared: its lock animates Unlock and the key shows.
		Assert.True(W("1/Lock/Lock").GetComponent<Animator>().GetBool("Unlock") && On("Game/Map/World/1/1/Lock/Key"));
		Assert.Same(W("1").gameObject, me.GetComponent<MapMyChar>().ArrivedTarget);
		Scene.Tap(UI + "Dialog/Cancel");
		Assert.False(On(UI + "Dialog"));
		Assert.Equal(SCENE_ID.MAP, main.Scene);
		// Tapping MyChar while it already stands on the mission reopens the dialog within one
		// frame, with no walk.
		Scene.TapWorld(me.position);
		Engine.Frame();
		Assert.True(On(UI + "Dialog"));
		Assert.Empty(Engine.Errors);
	}

	// a locked mission: MyChar walks there, the lock says it cannot open, and no dialog comes
	[Fact]
	public void LockedMissionDoesNotOpen()
	{
		MapScene.Start();
		Assert.True(W("2/Lock").gameObject.activeSelf);
		// With no clears, mission 2 cannot be entered.
		Assert.False(W("2").GetComponent<MapPath>().canEnterMission());
		Scene.TapWorld(W("2").position);
		// Runs long enough for the walk and the lock's refusal animation to finish.
		Engine.Run(15);
		Assert.True(W("2/Lock/Lock").GetComponent<Animator>().GetBool("CannotOpen"));
		Assert.False(On(UI + "Dialog"));
		Assert.Empty(Engine.Errors);
	}

	// locks follow the saved clears: the next after the last cleared opens, a world behind the unlocked one is all open
	[Fact]
	public void LocksFollowClearedMissionsAndWorlds()
	{
		// World 2 with 2 unlocked and ClearMission[0] and [1] set: missions 1 and 2 are open, 3
		// can unlock, and 4 stays locked.
		MapScene.Start(true, 2, 2, 2);
		Assert.False(W("1/Lock").gameObject.activeSelf || W("2/Lock").gameObject.activeSelf);
		Assert.True(W("3/Lock").gameObject.activeSelf && W("3/Lock/Lock").GetComponent<Animator>().GetBool("UnlockEnable"));
		Assert.True(W("4/Lock").gameObject.activeSelf && !W("4").GetComponent<MapPath>().canEnterMission());
		Assert.Equal("3", Launch.Get<Map>("Game/Map").NextMissionFocus);
		// World 2's start is enabled, unlike world 1's.
		Assert.True(W("Start").GetComponent<BoxCollider2D>().enabled);

		// No clears are passed and Launch.Title resets ClearMission, yet world 1 shows every
		// mission cleared because world 2 is unlocked.
		MapScene.Start(true, 1, 2);
		foreach (GameObject m in World().MissionObj) {
			Assert.True(m.GetComponent<MapPath>().isCleared);
			Assert.True(m.name == "Start" || !m.transform.FindChild("Lock").gameObject.activeSelf);
		}
		// With all missions cleared, the focus goes to the goal.
		Assert.Equal("Goal", Launch.Get<Map>("Game/Map").NextMissionFocus);
	}

	// OK on a mission's dialog starts the game with that mission: its battle and board
	[Fact]
	public void MissionDialogOkStartsTheGame()
	{
		MapScene.Start();
		// Opens the dialog directly, without walking.
		W("1").GetComponent<MapPath>().StartDialog();
		// One frame so the dialog is up before OK is tapped.
		Engine.Frame();
		Scene.Tap(UI + "Dialog/OK");
		Assert.Equal(SCENE_ID.PUZZLE, main.Scene);
		Assert.False(On("Game/Map") || On("UICameraPos/UI/Map"));
		// Piece29 under the puzzle shows that the board was built.
		Assert.True(On("Game/Battle") && On("Game/Puzzle/Pieces/Piece29"));
		Assert.Same(W("1").gameObject, Launch.Get<Battle>("Game/Battle").Mission);
		Assert.Empty(Engine.Errors);
	}

	// a world's climate chooses its ground, its paths' colour and its parts
	[Fact]
	public void ClimateChoosesGroundPathsAndParts()
	{
		MapScene.Start();
		main.CurrentWorld = 2;
		Map map = Launch.Get<Map>("Game/Map");
		// GenerateWorld runs as a coroutine; one second later world 1's node is gone.
		map.StartCoroutine(map.GenerateWorld("2", CLIMATE_TYPE.SWAMP));
		Engine.Run(1);
		Assert.Null(MapScene.Find("Game/Map/World/1"));
		Assert.Equal(CLIMATE_TYPE.SWAMP, World().Climate);
		// The ground material is chosen from the Map renderer's materials, indexed by the climate
		// value.
		Assert.Same(Launch.Get<MeshRenderer>("Game/Map").materials[(int)CLIMATE_TYPE.SWAMP], W("Field/BG").GetComponent<MeshRenderer>().material);
		Assert.Equal("PathGreen", W("Start/Path/Path0").GetComponent<SpriteRenderer>().sprite.name);
		// Every part belongs to the swamp set or is a cloud.
		foreach (Transform p in W("MapObj")) Assert.Contains(p.name, new[] { "Grass1", "Swamp1", "Swamp2", "Tree6", "Rock2", "Cloud" });
		Assert.Empty(Engine.Errors);
	}

	// swipe moves the camera within the field; the focus buttons snap to the next mission and back to MyChar; zoom
	[Fact]
	public void LookAroundSwipeFocusAndZoom()
	{
		MapScene.Start();
		Transform cam = MapScene.Find("GameCameraPos");
		// MyChar and the camera start at the field's centre so the swipe has room on every side.
		Vector3 before = new Vector3(W("Field").position.x, W("Field").position.y, 0);
		MapScene.Find("Game/Map/MyChar").position = before;
		cam.position = before;
		Input.Press(new Vector3(360, 640, 0));
		// Press at (360,640), then move 10 pixels down and left each frame for 10 frames, 100 by
		// 100 in all.
		for (int i = 1; i <= 10; i++) { Engine.Frame(); Input.Move(new Vector3(360 - i * 10, 640 - i * 10, 0)); }
		Assert.True(Launch.Get<GameCameraMap>("GameCameraPos").isMapScrolling);
		Input.Release();
		Engine.Run(1);
		// The camera ends more than 0.1 up and to the right of where it started.
		Assert.True(cam.position.x > before.x + 0.1f && cam.position.y > before.y + 0.1f);
		// After release the swipe delta is back to zero.
		Assert.Equal(Vector2.zero, input.SwipeDeltaPuzzleCam);

		Scene.Tap(UI + "NextMissionFocus");
		Engine.Run(4);
		// After 4, the next-mission button has centred the camera on mission 1.
		Assert.True(Vector2.Distance(cam.position, W("1").position) < 0.02f);
		Scene.Tap(UI + "MyCharFocus");
		Engine.Run(4);
		Assert.True(Vector2.Distance(cam.position, MapScene.Find("Game/Map/MyChar").position) < 0.02f);

		Transform bg = MapScene.Find(UI + "Zoom/BG");
		Camera ui = Launch.Get<Camera>("UICameraPos/UICamera");
		Input.Press(ui.WorldToScreenPoint(bg.position));
		Engine.Frame();
		Input.Move(ui.WorldToScreenPoint(bg.position + new Vector3(0, 2, 0)));
		Engine.Frame();
		// Dragging 2 above the zoom bar clamps the knob at the bar's Top marker, to 3 decimal
		// places.
		Assert.Equal(bg.FindChild("Top").position.y, MapScene.Find(UI + "Zoom/Zoom").position.y, 3);
		Input.Release();
		Engine.Run(1);
		// Knob at the top gives an orthographic size of 0.2.
		Assert.Equal(0.2f, Cam().orthographicSize, 2);
		Input.Press(ui.WorldToScreenPoint(bg.position));
		Engine.Frame();
		Input.Move(ui.WorldToScreenPoint(bg.position - new Vector3(0, 0.25f, 0)));
		Engine.Frame();
		Input.Release();
		Engine.Run(1);
		// A drag to 0.25 below the bar's centre gives 1.4.
		Assert.Equal(1.4f, Cam().orthographicSize, 2);
		Assert.Empty(Engine.Errors);
	}

	// the start's swipe step moves the map's camera by "0.5" alike on a phone whose language writes "0,5"
	[Fact]
	public void StartSwipesTheMapInAnyLanguage()
	{
		MapScene.Start();
		Scene.Root.GetComponent<save>().SaveData();
		// German formats decimals with a comma, as in "0,5".
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// Runs Program.Main with Start and a swipe of 0.5,0 on Field, capturing what it prints.
		string printed = TitleTests.Printed(() => Program.Main(new[] { "Start", "swipe:Field,0.5,0" }));
		// Accepts either "." or "," between the integer and fraction groups of each printed camera
		// position.
		MatchCollection cam = Regex.Matches(printed, @"camera at \((-?\d+)[.,](\d+)");
		Assert.Equal(2, cam.Count);
		// Rejoins the groups with "." and parses invariantly, so "1,25" and "1.25" both become
		// 1.25.
		Func<Match, float> x = m => float.Parse(m.Groups[1].Value + "." + m.Groups[2].Value, CultureInfo.InvariantCulture);
		// The first printed x minus the second must fall between 0.3 and 1.5, in either language.
		Assert.InRange(x(cam[0]) - x(cam[1]), 0.3f, 1.5f);
	}

	// the goal of a world first cleared unlocks the next world, saves, builds it and plays its first event
	[Fact]
	public void GoalGateClearsTheWorldAndStartsTheNext()
	{
		MapScene.Start();
		// All ten clears, so the goal can open.
		for (int i = 0; i < 10; i++) main.ClearMission[i] = true;
		W("Goal").GetComponent<MapPath>().StartDialog();
		Engine.Frame();
		Assert.True(On(UI + "Dialog/Notice/NextWorld"));
		Scene.Tap(UI + "Dialog/OK");
		Engine.Run(3);
		Assert.Equal(2, main.CurrentWorld);
		Assert.Equal(2, main.UnlockedWorld);
		// The new world starts with its clears reset.
		Assert.False(main.ClearMission[0]);
		Assert.Null(MapScene.Find("Game/Map/World/1"));
		Assert.True(Vector2.Distance(MapScene.Find("Game/Map/MyChar").position, W("Start").position) < 0.3f);
		MapEvent ev = Launch.Get<MapEvent>("Game/Event");
		Assert.Equal("ev2_0", ev.EventObj.name);
		Assert.Equal("It's about done.", Talk());
		// Eight taps, each followed by 1.1, play the event through to its end.
		for (int i = 0; i < 8; i++) { Scene.TapNothing(); Engine.Run(1.1f); }
		Assert.Null(ev.EventObj);
		// Zeroing and then reloading the local save shows that world 2's unlock was saved.
		main.UnlockedWorld = 0;
		Scene.Root.GetComponent<save>().LoadData(STRAGE_ACCESS_TYPE.LOCAL_ONLY);
		Assert.Equal(2, main.UnlockedWorld);
		Assert.Empty(Engine.Errors);
	}

	// the start gate goes back a world to its goal; the last world's goal plays NotEnter and goes nowhere
	[Fact]
	public void StartGateGoesBackAndTheLastGoalDoesNotEnter()
	{
		MapScene.Start(true, 2, 2);
		W("Start").GetComponent<MapPath>().StartDialog();
		Engine.Frame();
		Assert.True(On(UI + "Dialog/Notice/BackWorld"));
		Scene.Tap(UI + "Dialog/OK");
		Engine.Run(3);
		Assert.Equal(1, main.CurrentWorld);
		Assert.Equal(2, main.UnlockedWorld);
		Assert.True(Vector2.Distance(MapScene.Find("Game/Map/MyChar").position, W("Goal").position) < 0.3f);

		// The final world with all ten clears: its goal's lock stays up.
		MapScene.Start(true, main.FinalWorld, main.FinalWorld, 10);
		Assert.True(W("Goal/Lock").gameObject.activeSelf);
		W("Goal").GetComponent<MapPath>().StartDialog();
		Engine.Frame();
		// No dialog opens; the three lines play instead, one per tap.
		Assert.False(On(UI + "Dialog"));
		foreach (string line in new[] { "[STAFF ONLY]", "It's not implemented\nyet from here.", "Well, I'm going to build up\nmy level at previous area." }) {
			Assert.Equal(line, Talk());
			Scene.TapNothing();
		}
		Engine.Run(1);
		Assert.Equal(main.FinalWorld, main.CurrentWorld);
		// Afterwards the event is gone and the camera's dialog flag is off.
		Assert.Null(Launch.Get<MapEvent>("Game/Event").EventObj);
		Assert.False(Launch.Get<GameCameraMap>("GameCameraPos").isDialog);
		Assert.Empty(Engine.Errors);
	}

	// the menu opens by its button or Back, Back closes it; To Title asks, and OK saves and shows the title
	[Fact]
	public void MenuThenBackToTheTitle()
	{
		MapScene.Start();
		// Back opens the menu list when it is closed and closes it when it is open.
		Scene.Back();
		Assert.True(On(UI + "MenuList"));
		// With only world 1 unlocked, the world map entry is disabled and shows Hatena.
		Assert.False(MapScene.Find(UI + "MenuList/WorldMap").GetComponent<BoxCollider2D>().enabled);
		Assert.True(On(UI + "MenuList/WorldMap/Hatena"));
		Scene.Back();
		Assert.False(On(UI + "MenuList"));
		Assert.False(Launch.Get<GameCameraMap>("GameCameraPos").isDialog);

		Scene.Tap(UI + "Menu/MyCharMenu");
		Assert.True(Launch.Get<Animator>(UI + "Menu/MyCharMenu").GetBool("Open"));
		Scene.Tap(UI + "MenuList/ToTitle");
		Assert.True(On(UI + "MenuList/ToTitle/Dialog"));
		Scene.Tap(UI + "MenuList/ToTitle/Dialog/Cancel");
		// 0.2 is enough for the menu list to close.
		Engine.Run(0.2f);
		Assert.False(On(UI + "MenuList"));
		Assert.Equal(SCENE_ID.MAP, main.Scene);

		// A coin count set just before OK; zeroing and reloading afterwards shows it was saved.
		Scene.Root.GetComponent<main>().Coin = 77;
		Scene.Tap(UI + "Menu/MyCharMenu");
		Scene.Tap(UI + "MenuList/ToTitle");
		Scene.Tap(UI + "MenuList/ToTitle/Dialog/OK");
		Engine.Run(2);
		Assert.Equal(SCENE_ID.TITLE, main.Scene);
		Assert.True(On("Menu/Title") && !On("Game"));
		Scene.Root.GetComponent<main>().Coin = 0;
		Scene.Root.GetComponent<save>().LoadData(STRAGE_ACCESS_TYPE.LOCAL_ONLY);
		Assert.Equal(77, Scene.Root.GetComponent<main>().Coin);
		Assert.Empty(Engine.Errors);
	}

	// the world map from the menu: a locked world says so; an open one and Go make it the current world and save
	[Fact]
	public void WorldMapGoesToAnotherWorld()
	{
		// World 2, with worlds up to 3 unlocked.
		MapScene.Start(true, 2, 3);
		Scene.Tap(UI + "Menu/MyCharMenu");
		Scene.Tap(UI + "MenuList/WorldMap");
		Engine.Run(1);
		Assert.True(On("UICameraPos/UI/WorldMap") && !On("Game/Map/World"));
		// Opening the world map sets achievement 221.
		Assert.True(Launch.Get<AchiList>("Menu/Achieve/AchieveList/221").isAchieve);
		Assert.Equal("1", Scene.Number("UICameraPos/UI/WorldMap/WorldNum"));
		// The world map spans 1 to 10.
		Assert.Equal("10", Scene.Number("UICameraPos/UI/WorldMap/WorldNum/to"));
		Transform page = MapScene.Find("UICameraPos/UI/WorldMap/Map/1");
		Animator a2 = page.FindChild("2/Icon/Icon").GetComponent<Animator>(), a3 = page.FindChild("3/Icon/Icon").GetComponent<Animator>();
		// World 2 shows Clear but not Unlock, world 3 shows Unlock, and world 4 shows neither.
		Assert.True(a2.GetBool("Clear") && !a2.GetBool("Unlock") && a3.GetBool("Unlock") && !page.FindChild("4/Icon/Icon").GetComponent<Animator>().GetBool("Unlock"));
		Scene.Tap("UICameraPos/UI/WorldMap/Control/Prev");
		Engine.Run(1);
		Scene.Tap("UICameraPos/UI/WorldMap/Control/Prev");
		// The second Prev tap leaves a Nothing marker under the button.
		Assert.NotNull(MapScene.Find("UICameraPos/UI/WorldMap/Control/Prev/Nothing(Clone)"));
		Engine.Run(1);
		Scene.TapWorld(page.FindChild("4").position);
		// Tapping locked world 4 spawns a Cannot marker on it.
		Assert.NotNull(page.FindChild("4/Cannot(Clone)"));
		Engine.Run(1);
		Scene.TapWorld(page.FindChild("3").position);
		Assert.True(On("UICameraPos/UI/WorldMap/Go"));
		Scene.Tap("UICameraPos/UI/WorldMap/Go");
		Engine.Run(3);
		Assert.Equal(3, main.CurrentWorld);
		Assert.False(On("UICameraPos/UI/WorldMap") || On(UI + "MenuList"));
		Assert.NotNull(W("Goal"));
		Assert.Null(MapScene.Find("Game/Map/World/2"));
		Assert.True(Vector2.Distance(MapScene.Find("Game/Map/MyChar").position, W("Start").position) < 0.3f);
		// Zeroing and then reloading shows that world 3 was saved as current.
		main.CurrentWorld = 0;
		Scene.Root.GetComponent<save>().LoadData(STRAGE_ACCESS_TYPE.LOCAL_ONLY);
		Assert.Equal(3, main.CurrentWorld);
		Assert.Empty(Engine.Errors);
	}

	// an event reserved by name plays line by line, each line waiting for a tap, then gives the map back
	[Fact]
	public void EventPlaysLineByLine()
	{
		MapScene.Start();
		MapEvent ev = Launch.Get<MapEvent>("Game/Event");
		// An unknown event name returns false.
		Assert.False(ev.ReserveMapEvent("ev9_9"));
		Assert.True(ev.ReserveMapEvent("ev1_1"));
		ev.CheckMapEvent();
		Engine.Frame();
		Assert.True(Launch.Get<GameCameraMap>("GameCameraPos").isDialog);
		Assert.Equal("GG! Alice!", Talk());
		Assert.True(Launch.Get<Animator>("Game/Map/Shop/1").GetBool("Talk"));
		Engine.Run(2);
		// A line stays up without a tap, here for 2 seconds.
		Assert.Equal("GG! Alice!", Talk());
		Scene.TapNothing();
		Assert.Equal("Now! Purchase many useful\n SKILLS in my store!", Talk());
		Scene.TapNothing();
		// Waits 1.5 before the third line is checked.
		Engine.Run(1.5f);
		Assert.Equal("You're a smart\n business person.", Talk());
		Scene.TapNothing();
		Engine.Frame();
		Assert.False(On("UICameraPos/TalkLeft"));
		Assert.Null(ev.EventObj);
		// A finished event removes its object and clears the dialog and shop talk flags.
		Assert.Null(MapScene.Find("Game/Event/ev1_1"));
		Assert.False(Launch.Get<GameCameraMap>("GameCameraPos").isDialog);
		Assert.False(Launch.Get<Animator>("Game/Map/Shop/1").GetBool("Talk"));
		Assert.Empty(Engine.Errors);
	}

	// a random event: in worlds 1-2 half the time none, else one of evRand0-10; later worlds draw from evRand0-79
	[Fact]
	public void RandomEventsByWorld()
	{
		MapScene.Start();
		// Adds evRand27 to evRand79 so later worlds have all 80 names to draw from.
		for (int i = 27; i < 80; i++) Scene.Prefab("Game/Event/Random/evRand" + i, typeof(evBase));
		MapEvent ev = Launch.Get<MapEvent>("Game/Event");
		foreach (int world in new[] { 2, 3 }) {
			main.CurrentWorld = world;
			var drawn = new HashSet<int>();
			int none = 0;
			// 400 draws, clearing EventObj before each one.
			for (int i = 0; i < 400; i++) {
				ev.EventObj = null;
				ev.ReserveRandomMapEvent();
				// Substring(6) drops the "evRand" prefix, leaving its number.
				if (ev.EventObj) drawn.Add(int.Parse(ev.EventObj.name.Substring(6)));
				else none++;
			}
			// World 2 draws nothing between 150 and 250 times out of 400, about half; world 3
			// always draws.
			Assert.InRange(none, world == 2 ? 150 : 0, world == 2 ? 250 : 0);
			// The highest number drawn is 10 in world 2 and 79 in world 3.
			Assert.Equal(world == 2 ? 10 : 79, System.Linq.Enumerable.Max(drawn));
		}
	}

	// a maid's event from the battle: she walks in, talks, and the battle goes on
	[Fact]
	public void JijoEventEndsTheBattleWait()
	{
		MapScene.Start();
		// The battle is activated by hand so its BG exists.
		MapScene.Find("Game/Battle").gameObject.SetActive(true);
		BattleBG bg = Launch.Get<BattleBG>("Game/Battle/BG");
		// World 15, so the event object is jijo15.
		main.CurrentWorld = 15;
		bg.CheckBattleEvent();
		bg.waitingBattleEvent = true;
		MapScene.Find("Game/Event/jijo15").SendMessage("StartEvent");
		Engine.Run(3);
		// After 3, the maid stands at x between 0.99 and 1.
		Assert.InRange(MapScene.Find("Game/Battle/MyChar/Jijo").localPosition.x, 0.99f, 1f);
		Assert.Equal("I'm Zenon, maid to princess.\nI'll go my way,even though ugly.", Talk("TalkCenter"));
		Scene.TapNothing();
		Assert.Equal("I wonder if an author is\n recognized this.", Talk());
		// The battle still waits after the first tap and stops waiting only after the last line.
		Assert.True(bg.waitingBattleEvent);
		Scene.TapNothing();
		Engine.Frame();
		Assert.False(bg.waitingBattleEvent);
		Assert.Null(MapScene.Find("Game/Event/jijo15"));
		Assert.Empty(Engine.Errors);
	}

	// a new player's first map: the tutorial talks, shows the goal and the path, starts new data as done and saves,
	// then hints at the buttons and the shop until each is tapped
	[Fact]
	public void MapTutorial()
	{
		// Tutorial not done, so the tutorial starts on entering the map.
		MapScene.Start(false);
		Transform cam = MapScene.Find("GameCameraPos");
		foreach (string line in new[] { "Alice! wake up Alice!", "We've been robbed of\nour money and your Exp!", "Jeeze! We've lost our bucks.",
			"Well, ok Alice.\nour Journey begins here.", "Recuperate experiences,\nour money and my money!", "ALL THEIR MONEY\nARE BELONG TO US" }) {
			Say(line);
			Scene.TapNothing();
		}
		Say("Look!Our goal, over there.\nbut can't open the gate.");
		// The goal line arrives with the camera on the goal, and the path line with it on mission
		// 1.
		Assert.True(Vector2.Distance(cam.position, W("Goal").position) < 0.02f);
		Scene.TapNothing();
		Say("Go along the path.\nWe'll get to the goal.");
		Assert.True(Vector2.Distance(cam.position, W("1").position) < 0.02f);
		// Coins set mid-tutorial come back as 0 at its end, since the tutorial starts new data.
		Scene.Root.GetComponent<main>().Coin = 5;
		foreach (string line in new[] { "Go along the path.\nWe'll get to the goal.", "...Wake up, Alice!", "          to look around,\nand        to move.", "Then, the curtain goes up!" }) {
			Say(line);
			Scene.TapNothing();
		}
		Engine.Frame();
		main scrMain = Scene.Root.GetComponent<main>();
		Assert.True(scrMain.isTutorialDone);
		Assert.Equal(0, scrMain.Coin);
		Assert.NotNull(MapScene.Find(UI + "Welcome"));
		Assert.False(Launch.Get<GameCameraMap>("GameCameraPos").isDialog);
		// Clearing the flag and reloading shows that the done state was saved.
		scrMain.isTutorialDone = false;
		Scene.Root.GetComponent<save>().LoadData(STRAGE_ACCESS_TYPE.LOCAL_ONLY);
		Assert.True(scrMain.isTutorialDone);

		Say("Well Alice,        on me,\nyou can open the store.");
		Scene.TapNothing();
		Say("Always in the sale.\nSo buy, buy and buy!");
		Scene.TapNothing();
		Engine.Frame();
		// The zoom and shop hints are up; tapping the zoom replaces the zoom hint with the menu
		// hint.
		Assert.NotNull(MapScene.Find(UI + "HelpZoom(Clone)"));
		Assert.NotNull(MapScene.Find("Game/Map/Shop/HelpShop"));
		Scene.Tap(UI + "Zoom/BG");
		Assert.Null(MapScene.Find(UI + "HelpZoom(Clone)"));
		Assert.NotNull(MapScene.Find(UI + "HelpMenu(Clone)"));
		Assert.Empty(Engine.Errors);
	}
}

static class TransformCount
{
	/// <summary>
	/// Counts direct children by enumerating the Transform, which yields only its immediate
	/// children.
	/// </summary>
	public static int childCount(this Transform t) { int n = 0; foreach (Transform c in t) n++; return n; }
}
