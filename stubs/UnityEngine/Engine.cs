// Stand-in for the Unity engine (not Unity's code): the frame loop that the example and the tests run.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly HashSet<long> touching = new HashSet<long>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static int frameCount;

		// Exceptions thrown by the game's callbacks and coroutines; Unity logs them and goes on.
		public static readonly List<Exception> Errors = new List<Exception>();

		// One frame: Start, 2D triggers, Update, coroutines, LateUpdate, then what was destroyed goes.
		public static void Frame()
		{
			// Unlike Unity, this loop calls no FixedUpdate and tests triggers once per frame
			// rather than on a fixed physics step.
			frameCount++;
			Time.now += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
			}
			Triggers();
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started && Live(b)) Call(b, "Update");
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.Finish();
				else if (c.Ready) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started && Live(b)) Call(b, "LateUpdate");
			}
			foreach (Object o in doomed.ToArray()) o.DestroyNow();
			doomed.Clear();
			Input.EndFrame();
		}

		// Runs frames for the given seconds of game time.
		public static void Run(float seconds)
		{
			double end = Time.now + seconds;
			while (Time.now < end - 1e-6) Frame();
		}

		// Runs frames until the condition holds; false if the seconds ran out first.
		public static bool RunUntil(Func<bool> condition, float seconds)
		{
			double end = Time.now + seconds;
			while (!condition()) {
				if (Time.now >= end) return false;
				Frame();
			}
			return true;
		}

		// An empty scene, as at launch.
		public static void Reset()
		{
			roots.Clear();
			doomed.Clear();
			coroutines.Clear();
			touching.Clear();
			Errors.Clear();
			frameCount = 0;
			Time.now = 0;
			Input.EndFrame();
			Input.Release();
			Input.EndFrame();
			Resources.held.Clear();
			PlayerPrefs.prefs = null;
			Application.OpenedURLs.Clear();
			Application.QuitCalled = false;
		}

		static bool Live(Behaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in roots.ToArray()) if (g.activeInHierarchy) Collect(g, list);
			return list;
		}

		// The tree under an active object, read in place: a child is active in the hierarchy when it is active itself.
		static void Collect(GameObject g, List<MonoBehaviour> list)
		{
			foreach (Component c in g.components) {
				if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			}
			foreach (Transform t in g.transform.children) if (t.gameObject.activeSelf && !t.gameObject.destroyed) Collect(t.gameObject, list);
		}

		static void CollectColliders(GameObject g, List<Collider2D> list)
		{
			foreach (Component c in g.components) {
				if (c is Collider2D && ((Collider2D)c).enabled) list.Add((Collider2D)c);
			}
			foreach (Transform t in g.transform.children) if (t.gameObject.activeSelf && !t.gameObject.destroyed) CollectColliders(t.gameObject, list);
		}

		internal static List<Collider2D> Colliders()
		{
			var list = new List<Collider2D>();
			foreach (GameObject g in roots.ToArray()) if (g.activeInHierarchy) CollectColliders(g, list);
			return list;
		}

		// OnTriggerEnter2D / OnTriggerExit2D between overlapping colliders where one moves with a Rigidbody2D.
		static void Triggers()
		{
			// No collider here has an isTrigger setting, so any such overlap sends these messages,
			// unlike Unity, which sends them only when one of the two colliders is a trigger and
			// reports other contacts as collisions.
			List<Collider2D> all = Colliders();
			var now = new HashSet<long>();
			var entered = new List<Collider2D[]>();
			var bodies = all.ConvertAll(c => c.Body());
			for (int i = 0; i < all.Count; i++) {
				Collider2D a = all[i];
				Rigidbody2D body = bodies[i];
				if (!body) continue;
				for (int j = 0; j < all.Count; j++) {
					Collider2D b = all[j];
					if (i == j || bodies[j] == body) continue;
					if (bodies[j] && b.GetInstanceID() < a.GetInstanceID()) continue;
					if (!a.Overlaps(b)) continue;
					long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
					now.Add(key);
					if (!touching.Contains(key)) entered.Add(new[] { a, b });
				}
			}
			var left = new List<long>();
			foreach (long key in touching) {
				if (!now.Contains(key)) left.Add(key);
			}
			touching.Clear();
			touching.UnionWith(now);
			foreach (Collider2D[] pair in entered) {
				Message(pair[0], "OnTriggerEnter2D", pair[1]);
				Message(pair[1], "OnTriggerEnter2D", pair[0]);
			}
			foreach (long key in left) {
				Collider2D a = ById(all, (int)(key >> 32)), b = ById(all, (int)key);
				if (a && b) {
					Message(a, "OnTriggerExit2D", b);
					Message(b, "OnTriggerExit2D", a);
				}
			}
		}

		static Collider2D ById(List<Collider2D> all, int id)
		{
			foreach (Collider2D c in all) if (c.GetInstanceID() == id) return c;
			return null;
		}

		static void Message(Collider2D to, string method, Collider2D other)
		{
			if (!to || !to.gameObject.activeInHierarchy) return;
			foreach (Component c in to.gameObject.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				// Disabled behaviours get no trigger message here, unlike Unity, which sends
				// trigger events to disabled MonoBehaviours too.
				if (b && b.enabled) {
					MethodInfo m = FindMethod(b.GetType(), method, 1);
					if (m != null) Invoke(b, m, new object[] { other });
				}
			}
		}

		internal static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = FindMethod(b.GetType(), method, 0);
			if (m == null) return;
			object result = Invoke(b, m, new object[0]);
			if (result is System.Collections.IEnumerator) b.StartCoroutine((System.Collections.IEnumerator)result);
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			var key = (type, name, parameters);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
				}
			}
			methods[key] = found;
			return found;
		}

		internal static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try {
				ParameterInfo[] ps = m.GetParameters();
				if (args.Length == 1 && args[0] != null && !ps[0].ParameterType.IsInstanceOfType(args[0])) {
					Debug.Log("Failed to call function " + m.Name + " of class " + b.GetType().Name + ": it takes " + ps[0].ParameterType.Name + ", not " + args[0].GetType().Name);
					return null;
				}
				return m.Invoke(b, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			} catch (Exception e) {
				Report(e);
			}
			return null;
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (ReferenceEquals(c.owner, b)) c.Finish();
			}
		}

		internal static void StopCoroutinesUnder(GameObject g)
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (Under(c.owner.transform, g.transform)) c.Finish();
			}
		}

		static bool Under(Transform t, Transform top)
		{
			for (; t != null; t = t.parent) if (ReferenceEquals(t, top)) return true;
			return false;
		}
	}
}
