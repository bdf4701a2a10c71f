// The map in the example's scene: the title, then the map of the world as a saved game left it.
using UnityEngine;

static class MapScene
{
	public static GameObject Start(bool tutorialDone = true, int world = 1, int unlocked = 1, int cleared = 0)
	{
		GameObject root = Launch.Title();
		root.GetComponent<main>().isTutorialDone = tutorialDone;
		main.CurrentWorld = world;
		main.UnlockedWorld = unlocked;
		// cleared may be at most 10, the length of ClearMission.
		for (int i = 0; i < cleared; i++) main.ClearMission[i] = true;
		Launch.Get<Map>("Game/Map").StartMap();
		Engine.Run(2);
		return root;
	}

	public static Transform Find(string path) { return Scene.Root.transform.FindChild(path); }
}
