// Launches Puzzle Journey as a phone would: the scene's objects, then the engine's frame loop.
// Arguments: objects to tap in turn (a name or a path under Main), or "Back" for the Back key.
//   dotnet run --project example -- TrayButton Twitter Back
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		Console.WriteLine("== Puzzle Journey: " + (File.Exists(prefs) ? "saved data at " : "first run, no save at ") + prefs);
		Scene.Build();
		Engine.RunUntil(() => !Scene.Root.GetComponent<save>().isLoadingtrage, 10);
		Engine.Run(1);
		Show();
		foreach (string tap in args) {
			Console.WriteLine("== tap " + tap);
			if (tap == "Back") Scene.Back();
			else Scene.Tap(PathOf(tap));
			Engine.Run(3);
			Show();
		}
		Console.WriteLine("== saved to " + prefs + (File.Exists(prefs) ? "" : " (nothing saved)"));
	}

	// What the screen shows: the title's player name, coin, candy and level, and the tray.
	static void Show()
	{
		Transform t = Scene.Root.transform;
		Console.WriteLine("== title: player \"" + t.FindChild("Menu/Title/TitleName/UserName").GetComponent<TextMesh>().text
			+ "\"  coin " + Scene.Number("UICameraPos/UI/Coin") + "  candy " + Scene.Number("UICameraPos/UI/Candy")
			+ "  level " + Scene.Number("UICameraPos/UI/Level")
			+ "  | tray " + (t.FindChild("UICameraPos/UI/Tray").GetComponent<TrayMenu>().isOpen ? "open" : "closed")
			+ "  language " + (Scene.Root.GetComponent<main>().Japanese ? "Japanese" : "English")
			+ "  Google \"" + t.FindChild("UICameraPos/UI/Tray/GoogleSignIn/Text").GetComponent<TextMesh>().text + "\""
			+ "  scene " + main.Scene);
	}

	// A bare name is the first object so named that a finger can tap.
	static string PathOf(string name)
	{
		if (name.Contains("/")) return name;
		string found = Find(Scene.Root.transform, name, string.Empty);
		if (found == null) throw new ArgumentException("nothing to tap named " + name);
		return found;
	}

	static string Find(Transform t, string name, string path)
	{
		foreach (Transform c in t) {
			string p = path + c.name;
			if (c.name == name && c.gameObject.activeInHierarchy && c.GetComponent<Collider2D>()) return p;
			string found = Find(c, name, p + "/");
			if (found != null) return found;
		}
		return null;
	}
}
