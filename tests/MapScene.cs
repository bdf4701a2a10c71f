// The map's part of the scene: the objects that Map, the world map, the menu and events look up, and
// plain prefabs of the worlds, missions, paths, parts and events under the Resources paths they load.
using System;
using UnityEngine;

static class MapScene
{
	const string M = "UICameraPos/UI/Map/", W = "UICameraPos/UI/WorldMap/", P = "Game/Map/Parts/";

	static readonly object[][] Objects = {
		new object[] { "Game/Map", typeof(Map), typeof(MapTutorial), typeof(MeshRenderer), typeof(MapResource) },
		new object[] { "Game/Map/World" },
		new object[] { "Game/Map/Flag" },
		new object[] { "Game/Map/MyChar", typeof(MapMyChar), typeof(BoxCollider2D), typeof(Rigidbody2D) },
		new object[] { "Game/Map/MyChar/1", typeof(Animator), typeof(SpriteRenderer) },
		new object[] { "Game/Map/Shop", typeof(Shop), typeof(BoxCollider2D) },
		new object[] { "Game/Map/Shop/1", typeof(Animator), typeof(SpriteRenderer) },
		new object[] { "Game", typeof(Game) },
		new object[] { "ITEM/2100/Icon/Wanted" },
		new object[] { "Game/Event", typeof(MapEvent) },
		new object[] { "GameCameraPos", typeof(GameCameraMap), typeof(Animation) },
		new object[] { "UICameraPos/UI/Map", typeof(MapStatus) },
		new object[] { M + "Menu/MyCharMenu", typeof(Animator), typeof(BoxCollider2D) },
		new object[] { M + "MenuList", typeof(MyCharMenu) },
		new object[] { M + "MenuList/WorldMap", typeof(BoxCollider2D) },
		new object[] { M + "MenuList/WorldMap/Hatena" },
		new object[] { M + "MenuList/Treasure", typeof(BoxCollider2D) },
		new object[] { M + "MenuList/Treasure/Hatena" },
		new object[] { M + "MenuList/ToTitle", typeof(BoxCollider2D) },
		new object[] { M + "MenuList/ToTitle/ToTitle" },
		new object[] { M + "MenuList/ToTitle/Dialog", typeof(dialog) },
		new object[] { M + "MenuList/ToTitle/Dialog/OK", typeof(BoxCollider2D) },
		new object[] { M + "MenuList/ToTitle/Dialog/Cancel", typeof(BoxCollider2D) },
		new object[] { M + "MapInfo/WorldName/Num", typeof(DrawNumber) },
		new object[] { M + "MapInfo/WorldName/World" },
		new object[] { M + "Zoom/BG", typeof(MapZoom), typeof(BoxCollider2D) },
		new object[] { M + "Zoom/Zoom" },
		new object[] { M + "MyCharFocus", typeof(BoxCollider2D) },
		new object[] { M + "NextMissionFocus", typeof(BoxCollider2D) },
		new object[] { M + "Dialog", typeof(dialog) },
		new object[] { M + "Dialog/OK", typeof(BoxCollider2D) },
		new object[] { M + "Dialog/Cancel", typeof(BoxCollider2D) },
		new object[] { M + "Dialog/Notice/BG1/0", typeof(Animation) },
		new object[] { M + "Dialog/Notice/BG2/0", typeof(Animation) },
		new object[] { M + "Dialog/Notice/Mission" },
		new object[] { M + "Dialog/Notice/NextWorld" },
		new object[] { M + "Dialog/Notice/BackWorld" },
		new object[] { "UICameraPos/UI/WorldMap", typeof(GenerateWorldMap) },
		new object[] { W + "Map" },
		new object[] { W + "Go", typeof(BoxCollider2D) },
		new object[] { W + "Back", typeof(BoxCollider2D) },
		new object[] { W + "Zoom" },
		new object[] { W + "CameraPos" },
		new object[] { W + "WorldNum", typeof(DrawNumber) },
		new object[] { W + "WorldNum/to", typeof(DrawNumber) },
	};

	static readonly string[] Buttons = { "Control/Prev", "Control/Next", "Control/MyCharFocus", "Control/NewWorldFocus",
		"Control2/PrevS", "Control2/PrevM", "Control2/NextS", "Control2/NextM" };

	static readonly string[] Parts = { "Tree1", "Tree2", "Tree3", "Tree4", "Tree5", "Tree6", "Tree7", "Rock1", "Rock2",
		"Grass1", "Grass2", "SnowMan", "Lake1", "Swamp1", "Swamp2", "Sand1", "Cactus", "MileStone" };

	public static readonly string[] Colors = { "Yellow", "Blue", "Gray", "Green" };

	// Adds the map's objects and prefabs to the scene that Scene.Build is making.
	public static void Add()
	{
		foreach (object[] o in Objects) Scene.Add((string)o[0], Types(o));
		foreach (string b in Buttons) Scene.Add(W + b, typeof(Animation), typeof(BoxCollider2D));
		foreach (string a in new[] { "221", "110" }) Scene.AddAchievement(a);
		var mats = new Material[10];
		for (int i = 0; i < 10; i++) mats[i] = new Material { mainTexture = new Texture { name = ((CLIMATE_TYPE)i).ToString() } };
		Scene.Root.transform.FindChild("Game/Map").GetComponent<MeshRenderer>().materials = mats;
		Box("Game/Map/MyChar", 0.2f);
		Scene.Add(M + "Zoom/BG/Top").transform.localPosition = new Vector3(0, 0.5f, 0);
		Scene.Add(M + "Zoom/BG/Bottom").transform.localPosition = new Vector3(0, -0.5f, 0);
		foreach (string off in new[] { M + "Dialog", "Game/Map/MyChar" }) Scene.Root.transform.FindChild(off).gameObject.SetActive(false);
		foreach (string win in new[] { "UICameraPos/TalkLeft", "UICameraPos/TalkCenter" }) {
			foreach (string face in new[] { "ZukinNormal", "AliceNormal", "ZukinSurprised" }) Scene.Add(win + "/Face/" + face);
			Scene.Add(win + "/Message", typeof(TextMesh));
			Scene.Add(win + "/MessageRed", typeof(TextMesh));
			Scene.Add(win + "/Pict");
			Scene.Root.transform.FindChild(win).gameObject.SetActive(false);
		}

		Scene.Prefab("Game/Map/World/WorldTemplate", typeof(World));
		Transform field = Scene.Add("Game/Map/World/WorldTemplate/Field", typeof(BoxCollider2D)).transform;
		Scene.Add("Game/Map/World/WorldTemplate/Field/BG", typeof(MeshRenderer));
		Scene.Add("Game/Map/World/WorldTemplate/MapObj/Cloud");
		field.GetComponent<BoxCollider2D>().size = new Vector2(1, 1);
		field.localPosition = new Vector3(0, 0, 1);
		field.localScale = new Vector3(4, 6, 1);
		Gate("Town", MapPath.MISSION_TYPE.START);
		Gate("Start", MapPath.MISSION_TYPE.START);
		Gate("Goal", MapPath.MISSION_TYPE.GOAL);
		Gate("Mission", MapPath.MISSION_TYPE.MISSION);
		foreach (string icon in new[] { "Toride", "Cave", "Field", "Tower", "Mountain" }) Scene.Prefab("Game/Map/Path/Mission" + icon, typeof(SpriteRenderer));
		foreach (string c in Colors) {
			Scene.Prefab("Game/Map/Path/Point" + c);
			Scene.Prefab("Game/Map/Path/Path" + c, typeof(SpriteRenderer));
		}
		foreach (string p in Parts) {
			Scene.Prefab(P + p, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(MapObjParts))
				.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
		}
		for (int i = 1; i <= 6; i++) {
			Scene.Prefab(P + "Cloud" + i, typeof(MapCloud));
			Scene.Add(P + "Cloud" + i + "/Shadow");
			Scene.Add(P + "Cloud" + i + "/Cloud");
		}
		Scene.Prefab("Game/Map/WorldMapParts/WorldPageRoot");
		Scene.Prefab("Game/Map/WorldMapParts/MyChar");
		GameObject w = Scene.Prefab("Game/Map/WorldMapParts/WorldMapBase", typeof(WorldMapBase), typeof(BoxCollider2D));
		w.tag = "Mission";
		w.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		Scene.Add("Game/Map/WorldMapParts/WorldMapBase/Icon/Icon", typeof(Animator));
		Scene.Add("Game/Map/WorldMapParts/WorldMapBase/Num", typeof(DrawNumber));
		for (int i = 0; i < 14; i++) Scene.Prefab("Game/Map/WorldMapParts/parts" + i, typeof(SpriteRenderer));
		foreach (string s in new[] { "Nothing", "Cannot" }) Scene.Prefab("System/" + s);
		Scene.Prefab("Game/Battle/Tutorial/Welcome");
		foreach (string h in new[] { "HelpZoom", "HelpMenu", "HelpFocus", "HelpNext", "HelpShop" }) {
			Scene.Prefab("Game/Battle/Tutorial/" + h, typeof(TapHelp)).GetComponent<TapHelp>().checkGameCamera = h == "HelpShop";
		}
	}

	// The title, then the map of the world as a saved game left it.
	public static GameObject Start(bool tutorialDone = true, int world = 1, int unlocked = 1, int cleared = 0)
	{
		GameObject root = Launch.Title(null, Add);
		root.GetComponent<main>().isTutorialDone = tutorialDone;
		main.CurrentWorld = world;
		main.UnlockedWorld = unlocked;
		for (int i = 0; i < cleared; i++) main.ClearMission[i] = true;
		Launch.Get<Map>("Game/Map").StartMap();
		Engine.Run(2);
		return root;
	}

	public static Transform Find(string path) { return Scene.Root.transform.FindChild(path); }

	// A finger on the map at a point of the world, through the game's camera.
	public static void TapWorld(Vector3 p)
	{
		Input.Press(Find("GameCameraPos/GameCamera").GetComponent<Camera>().WorldToScreenPoint(p));
		Engine.Frame();
		Input.Release();
		Engine.Frame();
		Engine.Frame();
	}

	// A tap where nothing is, as a talk window waits for.
	public static void TapNothing()
	{
		Input.Press(new Vector3(360, 1270, 0));
		Engine.Frame();
		Input.Release();
		Engine.Frame();
	}

	// An event's plain prefab as MapEvent loads it.
	public static void Event(string path, Type kind)
	{
		GameObject g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		g.AddComponent(kind);
		Resources.Hold("Game/Event/" + path, g);
	}

	// A mission, town, start or goal as World instantiates it.
	static void Gate(string name, MapPath.MISSION_TYPE type)
	{
		string p = "Game/Map/World/" + name;
		GameObject g = Scene.Prefab(p, type == MapPath.MISSION_TYPE.MISSION ? typeof(MapMission) : typeof(MapPath), typeof(BoxCollider2D));
		g.tag = "Mission";
		g.GetComponent<MapPath>().MissionType = type;
		g.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.8f);
		g.GetComponent<BoxCollider2D>().offset = new Vector2(0, -0.3f);
		g.transform.localPosition = Vector3.zero;
		if (type != MapPath.MISSION_TYPE.MISSION) Scene.Add(p + "/Icon", typeof(SpriteRenderer));
		Scene.Add(p + "/Path");
		Scene.Add(p + "/Lock/Lock", typeof(Animator));
		Scene.Add(p + "/Lock/Key", typeof(Animation)).SetActive(false);
		if (type == MapPath.MISSION_TYPE.START) g.transform.FindChild("Lock").gameObject.SetActive(false);
	}

	static void Box(string path, float size)
	{
		Transform t = Scene.Root.transform.FindChild(path);
		t.GetComponent<BoxCollider2D>().size = new Vector2(size, size);
		t.localPosition = Vector3.zero;
	}

	static Type[] Types(object[] o)
	{
		var t = new Type[o.Length - 1];
		Array.Copy(o, 1, t, 0, t.Length);
		return t;
	}
}
