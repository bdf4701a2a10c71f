// Stand-in for the Unity engine (not Unity's code): time, input, 2D physics queries, the log,
// the app's data folder and PlayerPrefs, Resources, and the phone's screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11 }
	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Time
	{
		internal static double now;
		/// <summary>
		/// Every frame lasts exactly 1/60 s here, whereas Unity measures the real time of the last
		/// frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 720 by 1280 here, whereas Unity reports the actual screen.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// The phone's touch screen as the mouse: the example or a test presses, moves and releases.
	public static class Input
	{
		static bool held, down, up;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		// Each takes effect in the next frame.
		public static void Press(Vector3 screenPoint) { mousePosition = screenPoint; held = true; down = true; }
		public static void Move(Vector3 screenPoint) { mousePosition = screenPoint; }
		public static void Release() { if (held) up = true; held = false; }
		public static void PressKey(KeyCode key) { keys.Add(key); }

		internal static void EndFrame() { down = false; up = false; keys.Clear(); }
	}

	public struct LayerMask
	{
		// The layers as the project's settings name them.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Game", "Puzzle" };
		int mask;

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	// Queries against the boxes of the active, enabled 2D colliders; the nearest (smallest z) wins a tie.
	public static class Physics2D
	{
		/// <summary>
		/// This overload tests every layer, unlike Unity, whose default mask leaves out the Ignore
		/// Raycast layer.
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, -1); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			Collider2D best = null;
			foreach (Collider2D c in Engine.Colliders()) {
				if ((1 << c.gameObject.layer & layerMask) == 0 || !c.Contains(point)) continue;
				if (best == null || c.transform.position.z < best.transform.position.z) best = c;
			}
			return best;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Collider2D best = null;
			float bestT = float.MaxValue;
			foreach (Collider2D c in Engine.Colliders()) {
				if ((1 << c.gameObject.layer & layerMask) == 0) continue;
				Vector2 min, max;
				c.Box(out min, out max);
				float t0 = 0, t1 = distance;
				if (!Slab(origin.x, direction.x, min.x, max.x, ref t0, ref t1) || !Slab(origin.y, direction.y, min.y, max.y, ref t0, ref t1)) continue;
				if (t0 < bestT || t0 == bestT && c.transform.position.z < best.transform.position.z) { best = c; bestT = t0; }
			}
			return new RaycastHit2D { collider = best };
		}

		static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
		{
			if (d == 0) return o >= min && o <= max;
			float a = (min - o) / d, b = (max - o) / d;
			if (a > b) { float s = a; a = b; b = s; }
			t0 = Math.Max(t0, a);
			t1 = Math.Min(t1, b);
			return t0 <= t1;
		}
	}

	public static class Application
	{
		/// <summary>
		/// Both values are fixed: isEditor is true while platform is Android, a pair Unity never
		/// gives together, since in its editor the platform names the editor.
		/// </summary>
		public static bool isEditor { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// The app's own folder on the phone; the setting UNITY_PERSISTENT_DATA_PATH names it.
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/unity3d/BravaFen/PuzzleJourney");
				return path;
			}
		}

		public static readonly List<string> OpenedURLs = new List<string>();
		public static bool QuitCalled;

		public static void OpenURL(string url) { OpenedURLs.Add(url); Console.WriteLine("[Application.OpenURL] " + url); }
		/// <summary>
		/// Quit only records the call and the program keeps running, where a Unity player would
		/// exit.
		/// </summary>
		public static void Quit() { QuitCalled = true; Console.WriteLine("[Application.Quit]"); }
	}

	// Kept in PlayerPrefs.json in Application.persistentDataPath.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Prefs {
			get {
				if (prefs == null) {
					prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		public static string GetString(string key) { string v; return Prefs.TryGetValue(key, out v) ? v : string.Empty; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}

	// Holds nothing unless the engine's part holds an object under a path; Load gives null otherwise.
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> held = new Dictionary<string, Object>();

		public static Object Load(string path) { Object o; return held.TryGetValue(path, out o) ? o : null; }

		// The object leaves the scene and becomes an asset: build its children and components after this.
		public static void Hold(string path, GameObject prefab)
		{
			Engine.roots.Remove(prefab);
			prefab.inAsset = true;
			held[path] = prefab;
		}
	}

	public static class WWW
	{
		public static string EscapeURL(string s) { return EscapeURL(s, System.Text.Encoding.UTF8); }
		public static string EscapeURL(string s, System.Text.Encoding e) { return System.Web.HttpUtility.UrlEncode(s, e); }
	}
}
