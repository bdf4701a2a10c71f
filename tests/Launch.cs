using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game launched on a phone of its own: a fresh data folder, the local Google player if one is named, and its installed apps.
static class Launch
{
	public static string Folder;

	public static GameObject Title(string player = null, Action more = null, string apps = null)
	{
		// The previous test's folder is deleted first. On the first call Folder is null and
		// nothing is deleted.
		if (Folder != null && Directory.Exists(Folder)) Directory.Delete(Folder, true);
		Folder = Path.Combine(Path.GetTempPath(), "pj-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Folder);
		Environment.SetEnvironmentVariable("GOOGLE_PLAY_GAMES_DIR", null);
		Environment.SetEnvironmentVariable("GOOGLE_PLAY_GAMES_PLAYER", player);
		Environment.SetEnvironmentVariable("ANDROID_INSTALLED_PACKAGES", apps);
		// Statics are reset before the scene is built, so nothing built sees the last test's
		// values.
		FreshStatics();
		Scene.Build(more);
		// Waits up to 10 seconds for loading, then one more second.
		Engine.RunUntil(() => !Scene.Root.GetComponent<save>().isLoadingStrage, 10);
		Engine.Run(1);
		return Scene.Root;
	}

	// The game's statics as a new process has them.
	static void FreshStatics()
	{
		// Every public static field of input gets a new instance of its type. Each type needs a
		// parameterless constructor.
		foreach (FieldInfo f in typeof(input).GetFields(BindingFlags.Static | BindingFlags.Public)) f.SetValue(null, Activator.CreateInstance(f.FieldType));
		main.isDialog = main.isGameOver = main.ReserveSave = false;
		main.Scene = SCENE_ID.TITLE;
		main.CurrentWorld = main.UnlockedWorld = 1;
		main.ClearMission = new bool[10];
		Achieve.AchieveLevel = 0;
	}

	public static T Get<T>(string path) where T : Component
	{
		return Scene.Root.transform.FindChild(path).GetComponent<T>();
	}
}
