// A battle in the example's scene: a mission entered through Game.StartGame or the map's dialog, the next area,
// a coroutine of the game run to its end, and the board set.
using System;
using System.Collections;
using UnityEngine;

static class BattleScene
{
	public static Battle Btl;
	public static MyChar Me;
	public static Puzzle Pzl;
	public static GameObject Mission;

	// A skill of the ITEM list that the case adds, its command firing shots of a kind.
	public static T Skill<T>(string id, ITEM_TYPE type, Type shot = null) where T : CommandBase
	{
		// A missing shot kind falls back to ShotBase, so every skill added here fires some shot.
		return (T)Scene.Skill(id, type, typeof(T), shot ?? typeof(ShotBase));
	}

	// On the map of a world (of 6 missions), the player enters mission `name` (of `areas` battle areas): Game.StartGame, until pieces move.
	public static void Start(int world = 1, string name = "1", int areas = 3, Action before = null)
	{
		Transform root = Scene.Root.transform;
		// The tutorial is marked done, so entering the map or game plays no tutorial talk.
		root.GetComponent<main>().isTutorialDone = true;
		main.CurrentWorld = main.UnlockedWorld = world;
		main.Scene = SCENE_ID.MAP;
		root.FindChild("Game").gameObject.SetActive(true);
		root.GetComponent<Utility>().SetActiveInChildren(root.FindChild("Game"), new[] { "Map", "Event" });
		Transform w = root.FindChild("Game/Map/World/" + world);
		// A world that is not in the scene gets a World with 8 missions and 5 icon patterns, so
		// any world number can be entered.
		if (!w) {
			World made = Scene.Add<World>("Game/Map/World/" + world);
			made.MissionNum = 8;
			made.MissionIconPatternNum = 5;
			w = made.transform;
		}
		Mission = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Game/Map/World/Mission"));
		Mission.name = name;
		Mission.transform.parent = w;
		MapMission mm = Mission.GetComponent<MapMission>();
		// The name must be an integer string or int.Parse throws. Mission "3" gets index 3 and
		// ClearSaveNum 2.
		int idx = int.Parse(name);
		mm.ClearSaveNum = idx - 1;
		mm.SetupMission(idx, w);
		mm.BattleAreaNum = areas;
		// The hook runs after the mission is set up and a frame before StartGame, so it can still
		// change what the game will read.
		if (before != null) before();
		Engine.Frame();
		root.FindChild("Game").GetComponent<Game>().StartGame(Mission);
		Begun();
	}

	// The map of world 1; MyChar's mission `name` is entered through its dialog's OK.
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

	public static void Begun()
	{
		Transform root = Scene.Root.transform;
		Btl = root.FindChild("Game/Battle").GetComponent<Battle>();
		Me = root.FindChild("Game/Battle/MyChar").GetComponent<MyChar>();
		Pzl = root.FindChild("Game/Puzzle").GetComponent<Puzzle>();
		// Waits up to 3 seconds until pieces can move and MyChar has walked to x = -0.4.
		Engine.RunUntil(() => !Pzl.lockPieceMove && Me.transform.position.x >= -0.4f, 3);
	}

	// The next battle area, as BattleBG starts it once the area's enemies have gone.
	public static void NextArea()
	{
		// The frame between removing the enemies and starting the next scene lets the removal
		// settle first.
		Scene.Root.GetComponent<Utility>().DestroyFolder(Scene.Root.transform.FindChild("Game/Battle/Enemy"));
		Engine.Frame();
		Btl.StartNextBattleScene();
		Engine.Run(1);
	}

	// The area's enemies with ten times their life, so that they outlive the case's attacks.
	public static void Sturdy()
	{
		// MaxValue is multiplied first and Value takes the new maximum: a gauge of 60 becomes 600
		// of 600. Empty slots are skipped.
		foreach (LifeGauge g in Btl.EnemyHP) if (g) g.Value = g.MaxValue *= 10;
	}

	// A coroutine of the game run to its end, with the animations.
	public static bool Run(IEnumerator routine, float seconds = 10)
	{
		bool done = false;
		// done turns true only once the wrapped routine has finished. The result is false if that
		// takes longer than `seconds`.
		Me.StartCoroutine(Then(routine, () => done = true));
		return Engine.RunUntil(() => done, seconds);
	}

	/// <summary>
	/// Waits on the routine as a nested coroutine, then calls `after`.
	/// </summary>
	static IEnumerator Then(IEnumerator routine, Action after)
	{
		yield return Me.StartCoroutine(routine);
		after();
	}

	// The board as codes by row from the bottom (index y * 6 + x).
	public static void Board(params int[] codes)
	{
		Transform pieces = Scene.Root.transform.FindChild("Game/Puzzle/Pieces");
		// codes must hold at least 30 entries. Index 7 is x 1, y 1.
		for (int i = 0; i < 30; i++) {
			pieces.FindChild("Piece" + i).GetComponent<Piece>().SetupPiece(i % 6, i / 6, codes[i]);
			Pzl.PieceList[i] = codes[i];
		}
	}

	public static T Get<T>(string path) where T : Component { return Launch.Get<T>(path); }
}
