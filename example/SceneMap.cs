// The map's part of the scene: the objects that Map, the world map, the menu and events look up, and plain
// prefabs of the worlds, missions, paths, parts, clouds and events under the Resources paths they load.
using System;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Path prefixes: M for the map's UI, W for the world map's UI, P for the map parts' prefabs.
	/// </summary>
	const string M = "UICameraPos/UI/Map/", W = "UICameraPos/UI/WorldMap/", P = "Game/Map/Parts/";

	/// <summary>
	/// Each row is a path followed by the component types for it, handed whole to Add; parents come
	/// before their children, and the first row puts Game on Game, which Enemies reads.
	/// </summary>
	static readonly object[][] MapObjects = {
		new object[] { "Game", typeof(Game), typeof(Tutorial) },
		new object[] { "Game/Map", typeof(Map), typeof(MapTutorial), typeof(MeshRenderer), typeof(MapResource) },
		new object[] { "Game/Map/World" },
		new object[] { "Game/Map/Flag" },
		new object[] { "Game/Map/MyChar", typeof(MapMyChar), typeof(BoxCollider2D), typeof(Rigidbody2D) },
		new object[] { "Game/Map/MyChar/1", typeof(Animator), typeof(SpriteRenderer), typeof(CharAnim) },
		new object[] { "Game/Map/Shop", typeof(Shop), typeof(BoxCollider2D) },
		new object[] { "Game/Map/Shop/1", typeof(Animator), typeof(SpriteRenderer) },
		new object[] { "Game/Event", typeof(MapEvent) },
		new object[] { "GameCameraPos", typeof(GameCameraMap), typeof(Animation) },
		new object[] { "UICameraPos/UI/Map", typeof(MapStatus) },
		new object[] { M + "Menu/MyCharMenu", typeof(Animator), typeof(BoxCollider2D) },
		new object[] { M + "MenuList", typeof(MyCharMenu) },
		new object[] { M + "MenuList/SkillSet", typeof(BoxCollider2D) },
		new object[] { M + "MenuList/AttackList", typeof(BoxCollider2D) },
		new object[] { M + "MenuList/WorldMap", typeof(BoxCollider2D) },
		new object[] { M + "MenuList/WorldMap/Hatena" },
		new object[] { M + "MenuList/Treasure", typeof(BoxCollider2D) },
		new object[] { M + "MenuList/Treasure/Hatena" },
		new object[] { M + "MenuList/Achieve", typeof(BoxCollider2D) },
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

	/// <summary>
	/// Each world map button gets an Animation and a BoxCollider2D.
	/// </summary>
	static readonly string[] WorldMapButtons = { "Control/Prev", "Control/Next", "Control/MyCharFocus", "Control/NewWorldFocus",
		"Control2/PrevS", "Control2/PrevM", "Control2/NextS", "Control2/NextM" };

	/// <summary>
	/// Each part becomes a prefab under Game/Map/Parts with a 0.3 by 0.3 collider, a Rigidbody2D
	/// and MapObjParts.
	/// </summary>
	static readonly string[] Parts = { "Tree1", "Tree2", "Tree3", "Tree4", "Tree5", "Tree6", "Tree7", "Rock1", "Rock2",
		"Grass1", "Grass2", "SnowMan", "Lake1", "Swamp1", "Swamp2", "Sand1", "Cactus", "MileStone" };

	/// <summary>
	/// Each color gets a Point and a Path prefab under Game/Map/Path, such as PointBlue and
	/// PathBlue.
	/// </summary>
	public static readonly string[] Colors = { "Yellow", "Blue", "Gray", "Green" };

	// The map's events by their class; the random ones under Random/; the maids that events bring in.
	static readonly Type[] Events = { typeof(ev1_1), typeof(ev1_5), typeof(ev2_0), typeof(ev2_1), typeof(ev2_3), typeof(ev30_last),
		typeof(jijo3), typeof(jijo10), typeof(jijo15), typeof(jijo20), typeof(jijo25), typeof(jijo30), typeof(NotEnter) };

	static void MapScreens()
	{
		foreach (object[] o in MapObjects) Add(o);
		foreach (string b in WorldMapButtons) Add(W + b, typeof(Animation), typeof(BoxCollider2D));
		var mats = new Material[10];
		// Ten materials, one for each value 0 to 9 of CLIMATE_TYPE, their textures named after
		// that value; a value the enum does not define names its texture by its digits.
		for (int i = 0; i < 10; i++) mats[i] = new Material { mainTexture = new Texture { name = ((CLIMATE_TYPE)i).ToString() } };
		// The order of the materials follows the values, so material i stands for climate value i.
		Root.transform.FindChild("Game/Map").GetComponent<MeshRenderer>().materials = mats;
		Transform me = Root.transform.FindChild("Game/Map/MyChar");
		// The map character gets a 0.2 by 0.2 collider at the origin and is switched off below
		// with the dialog and the Go button.
		me.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
		me.localPosition = Vector3.zero;
		// Zoom's Top and Bottom sit half a unit above and below its BG.
		Add(M + "Zoom/BG/Top").transform.localPosition = new Vector3(0, 0.5f, 0);
		Add(M + "Zoom/BG/Bottom").transform.localPosition = new Vector3(0, -0.5f, 0);
		foreach (string off in new[] { M + "Dialog", W + "Go", "Game/Map/MyChar" }) Root.transform.FindChild(off).gameObject.SetActive(false);
		// Utility.TalkWindow turns one of these windows on, shows the Face child named by its
		// speaker, writes Message and MessageRed, clears Pict's children and turns the window off,
		// so each speaker needs a face of the same name here.
		foreach (string win in new[] { "UICameraPos/TalkLeft", "UICameraPos/TalkCenter" }) {
			foreach (string face in new[] { "ZukinNormal", "AliceNormal", "ZukinSurprised" }) Add(win + "/Face/" + face);
			Add(win + "/Message", typeof(TextMesh));
			Add(win + "/MessageRed", typeof(TextMesh));
			Add(win + "/Pict");
			Root.transform.FindChild(win).gameObject.SetActive(false);
		}

		Prefab("Game/Map/World/WorldTemplate", typeof(World));
		// The field's collider is 1 by 1 before scaling, so with the 4 by 6 scale below it covers
		// 4 by 6 units.
		Transform field = Add("Game/Map/World/WorldTemplate/Field", typeof(BoxCollider2D)).transform;
		Add("Game/Map/World/WorldTemplate/Field/BG", typeof(MeshRenderer));
		Add("Game/Map/World/WorldTemplate/MapObj/Cloud");
		field.GetComponent<BoxCollider2D>().size = new Vector2(1, 1);
		field.localPosition = new Vector3(0, 0, 1);
		field.localScale = new Vector3(4, 6, 1);
		// Town and Start are both START gates, so both lose their Lock; Goal and Mission keep it.
		Gate("Town", MapPath.MISSION_TYPE.START);
		Gate("Start", MapPath.MISSION_TYPE.START);
		Gate("Goal", MapPath.MISSION_TYPE.GOAL);
		Gate("Mission", MapPath.MISSION_TYPE.MISSION);
		foreach (string icon in new[] { "Toride", "Cave", "Field", "Tower", "Mountain" }) Prefab("Game/Map/Path/Mission" + icon, typeof(SpriteRenderer));
		foreach (string c in Colors) {
			Prefab("Game/Map/Path/Point" + c);
			Prefab("Game/Map/Path/Path" + c, typeof(SpriteRenderer));
		}
		foreach (string p in Parts) {
			Prefab(P + p, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(MapObjParts))
				.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
		}
		// Clouds 1 to 6 each get a MapCloud with Shadow and Cloud children.
		for (int i = 1; i <= 6; i++) {
			Prefab(P + "Cloud" + i, typeof(MapCloud));
			Add(P + "Cloud" + i + "/Shadow");
			Add(P + "Cloud" + i + "/Cloud");
		}
		Prefab("Game/Map/WorldMapParts/WorldPageRoot");
		Prefab("Game/Map/WorldMapParts/MyChar");
		// The world map's base takes the Mission tag, as every gate does, and a 0.5 by 0.5
		// collider.
		GameObject w = Prefab("Game/Map/WorldMapParts/WorldMapBase", typeof(WorldMapBase), typeof(BoxCollider2D));
		w.tag = "Mission";
		w.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		Add("Game/Map/WorldMapParts/WorldMapBase/Icon/Icon", typeof(Animator));
		Add("Game/Map/WorldMapParts/WorldMapBase/Num", typeof(DrawNumber));
		for (int i = 0; i < 14; i++) Prefab("Game/Map/WorldMapParts/parts" + i, typeof(SpriteRenderer));
		foreach (string s in new[] { "Nothing", "Cannot" }) Prefab("System/" + s);
		Prefab("Game/Battle/Tutorial/Welcome");
		foreach (string h in new[] { "HelpZoom", "HelpMenu", "HelpFocus", "HelpNext", "HelpShop" }) {
			// Only HelpShop checks the game camera.
			Prefab("Game/Battle/Tutorial/" + h, typeof(TapHelp)).GetComponent<TapHelp>().checkGameCamera = h == "HelpShop";
		}
		// Each event class names its prefab and is its component, as in Game/Event/ev1_1.
		foreach (Type e in Events) Prefab("Game/Event/" + e.Name, e);
		// 27 random events, evRand0 to evRand26, each with the class of the same name from
		// evBase's assembly.
		for (int i = 0; i <= 26; i++) Prefab("Game/Event/Random/evRand" + i, typeof(evBase).Assembly.GetType("evRand" + i));
		Prefab("Game/Event/ThankYouPlaying");
		foreach (string j in new[] { "jijo1", "jijo10", "jijo15", "jijo20", "jijo25", "jijo30" }) Prefab("Game/Battle/MyChar/" + j);
	}

	// A mission, town, start or goal as World instantiates it.
	static void Gate(string name, MapPath.MISSION_TYPE type)
	{
		string p = "Game/Map/World/" + name;
		// Only a mission gate gets MapMission, the others MapPath; the next lines read MapPath
		// from either, which relies on MapMission being a MapPath.
		GameObject g = Prefab(p, type == MapPath.MISSION_TYPE.MISSION ? typeof(MapMission) : typeof(MapPath), typeof(BoxCollider2D));
		g.tag = "Mission";
		g.GetComponent<MapPath>().MissionType = type;
		// The collider is 0.6 wide and 0.8 high with its centre 0.3 below the origin, so it spans
		// y from -0.7 to 0.1.
		g.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.8f);
		g.GetComponent<BoxCollider2D>().offset = new Vector2(0, -0.3f);
		g.transform.localPosition = Vector3.zero;
		// Only a mission gate goes without an Icon; every gate gets Path, Lock/Lock with an
		// Animator and a hidden Lock/Key.
		if (type != MapPath.MISSION_TYPE.MISSION) Add(p + "/Icon", typeof(SpriteRenderer));
		Add(p + "/Path");
		Add(p + "/Lock/Lock", typeof(Animator));
		Add(p + "/Lock/Key", typeof(Animation)).SetActive(false);
		// A START gate's whole Lock is switched off.
		if (type == MapPath.MISSION_TYPE.START) g.transform.FindChild("Lock").gameObject.SetActive(false);
	}
}
