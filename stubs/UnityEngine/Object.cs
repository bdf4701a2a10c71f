// Stand-in for the Unity engine (not Unity's code): objects, components and the object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		readonly int id = ++lastId;
		internal bool destroyed;
		string objName = string.Empty;

		public virtual string name { get { return objName; } set { objName = value; } }

		public int GetInstanceID() { return id; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aLive = a, bLive = b;
			if (!aLive || !bLive) return !aLive && !bLive;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name; }

		// Copies an object tree with its components; references inside the tree point at the copies.
		public static Object Instantiate(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = source.CloneTree(null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localScale = source.transform.lossyScale;
			foreach (var pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) Component.CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			Engine.roots.Add(copy);
			copy.Activate();
			return original is Component ? map[original] : copy;
		}

		public static void Destroy(Object obj)
		{
			if (obj) Engine.doomed.Add(obj);
		}

		internal virtual void DestroyNow() { destroyed = true; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inAsset;
		bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent) {
					GameObject g = t.gameObject;
					if (!g.active || g.inAsset || g.destroyed) return false;
				}
				return true;
			}
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) {
				if (c is T && !c.destroyed) return (T)c;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			Serialized.FillDefaults(c);
			components.Add(c);
			if (activeInHierarchy) c.CallAwake();
			return c;
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Activate();
			if (was && !activeInHierarchy) Engine.StopCoroutinesUnder(this);
		}

		// Awake for every component that is now active and not awake yet.
		internal void Activate()
		{
			foreach (Component c in components.ToArray()) {
				if (activeInHierarchy) c.CallAwake();
			}
			if (!activeInHierarchy) return;
			foreach (Transform child in transform.Children()) child.gameObject.Activate();
		}

		public static GameObject Find(string path)
		{
			string[] want = path.TrimStart('/').Split('/');
			foreach (GameObject root in Engine.roots.ToArray()) {
				GameObject found = FindIn(root, want, path.StartsWith("/"));
				if (found) return found;
			}
			return null;
		}

		static GameObject FindIn(GameObject g, string[] want, bool fromRoot)
		{
			if (!g.activeInHierarchy) return null;
			Transform t = g.transform;
			bool match = true;
			for (int i = want.Length - 1; i >= 0; i--, t = t.parent) {
				if (t == null || t.name != want[i]) { match = false; break; }
			}
			if (match && (!fromRoot || t == null)) return g;
			foreach (Transform child in g.transform.Children()) {
				GameObject found = FindIn(child.gameObject, want, fromRoot);
				if (found) return found;
			}
			return null;
		}

		public void SendMessage(string methodName) { Send(methodName, null, false); }
		public void SendMessage(string methodName, object value) { Send(methodName, value, true); }

		void Send(string methodName, object value, bool hasValue)
		{
			bool received = false;
			if (activeInHierarchy) {
				foreach (Component c in components.ToArray()) {
					if (c is MonoBehaviour) received |= ((MonoBehaviour)c).Receive(methodName, value, hasValue);
				}
			}
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name);
			Engine.roots.Remove(copy);
			copy.tag = tag;
			copy.layer = layer;
			copy.active = active;
			map[this] = copy;
			Transform t = copy.transform;
			map[transform] = t;
			t.SetParentRaw(parent);
			t.localPosition = transform.localPosition;
			t.localScale = transform.localScale;
			t.rotation = transform.rotation;
			foreach (Component c in components) {
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.Children()) child.gameObject.CloneTree(t, map);
			return copy;
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			Engine.StopCoroutinesUnder(this);
			foreach (Transform child in transform.Children()) child.gameObject.DestroyNow();
			foreach (Component c in components) c.destroyed = true;
			transform.SetParentRaw(null);
			Engine.roots.Remove(this);
			base.DestroyNow();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		bool awake;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

		internal void CallAwake()
		{
			if (awake || destroyed) return;
			awake = true;
			if (this is MonoBehaviour) Engine.Call((MonoBehaviour)this, "Awake");
		}

		internal override void DestroyNow()
		{
			if (this is Transform) return;
			gameObject.components.Remove(this);
			if (this is MonoBehaviour) Engine.StopCoroutines((MonoBehaviour)this);
			base.DestroyNow();
		}

		// Copies what Unity would serialize: every field of the engine's components, public fields of the game's.
		internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			// Unity copies a public field only when its type is serializable, skips NonSerialized
			// fields and also copies private fields marked SerializeField; this stub copies every
			// public field of a game script and no private one, whatever its attributes.
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Component).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!engine && !f.IsPublic) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) return map.ContainsKey(o) ? map[o] : o;
			Array a = value as Array;
			if (a != null) {
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			// A dictionary field is copied here as a new dictionary built from the old one; Unity
			// does not serialize dictionaries, so in a Unity copy such a field keeps what the new
			// component's initializer gave it.
			if (value is IDictionary) return Activator.CreateInstance(value.GetType(), value);
			IList list = value as IList;
			if (list != null) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Any other reference, such as an instance of a serializable class, is shared between
			// original and copy here, while Unity gives the copy its own instance of a
			// serializable class.
			return value;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy) {
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		internal bool Receive(string methodName, object value, bool hasValue)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, 1);
			object[] args = { value };
			if (m == null || !hasValue) {
				m = Engine.FindMethod(GetType(), methodName, 0);
				args = new object[0];
			}
			if (m == null) return false;
			object result = Engine.Invoke(this, m, args);
			if (result is IEnumerator) StartCoroutine((IEnumerator)result);
			return true;
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent {
			get { return parentT; }
			set {
				Vector3 pos = position, scale = lossyScale;
				SetParentRaw(value);
				if (value == null) Engine.roots.Add(gameObject);
				else Engine.roots.Remove(gameObject);
				position = pos;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				gameObject.Activate();
			}
		}

		internal void SetParentRaw(Transform p)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}

		public Transform root { get { return parentT == null ? this : parentT.root; } }

		internal Vector3 lossyScale {
			get {
				if (parentT == null) return localScale;
				Vector3 p = parentT.lossyScale;
				return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}

		public Vector3 position {
			get {
				if (parentT == null) return localPosition;
				Vector3 p = parentT.lossyScale;
				// Only the parents' positions and scales enter; the rotation field is never
				// applied, while in Unity a rotated parent also turns its children's world
				// positions.
				return parentT.position + new Vector3(p.x * localPosition.x, p.y * localPosition.y, p.z * localPosition.z);
			}
			set {
				if (parentT == null) { localPosition = value; return; }
				Vector3 p = parentT.lossyScale, d = value - parentT.position;
				localPosition = new Vector3(Div(d.x, p.x), Div(d.y, p.y), Div(d.z, p.z));
			}
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		// A trailing '/' names the same child (the game's events find "MenuList/Treasure/").
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.TrimEnd('/').Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) {
					if (c.name == part && !c.destroyed) { next = c; break; }
				}
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		internal Transform[] Children() { return children.ToArray(); }
		public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		double waitUntil;
		int waitFrame;
		Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready { get { return !done && Time.now >= waitUntil && Engine.frameCount >= waitFrame && (waitFor == null || waitFor.done); } }

		// Runs the routine up to its next yield.
		internal void Step()
		{
			waitFor = null;
			while (true) {
				bool more;
				try {
					more = stack.Peek().MoveNext();
				} catch (Exception e) {
					Engine.Report(e);
					Finish();
					return;
				}
				if (!more) {
					stack.Pop();
					if (stack.Count == 0) { Finish(); return; }
					continue;
				}
				object y = stack.Peek().Current;
				waitUntil = 0;
				waitFrame = 0;
				if (y is WaitForSeconds) {
					waitUntil = Time.now + ((WaitForSeconds)y).seconds;
				} else if (y is Coroutine) {
					if (!((Coroutine)y).done) waitFor = (Coroutine)y;
					else continue;
				} else if (y is IEnumerator) {
					stack.Push((IEnumerator)y);
					continue;
				} else {
					waitFrame = Engine.frameCount + 1;
				}
				return;
			}
		}

		internal void Finish()
		{
			if (done) return;
			done = true;
			foreach (Coroutine c in Engine.coroutines.ToArray()) {
				if (c.waitFor == this && c.Ready && c.owner && c.owner.gameObject.activeInHierarchy) c.Step();
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	// What a scene file gives every serialized field of a script: no null strings, arrays or lists.
	static class Serialized
	{
		internal static void FillDefaults(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (f.GetValue(c) != null) continue;
				// Only strings, arrays and List<T> fields are filled; Unity also gives a null
				// field of a serializable class a new instance when it deserializes a script.
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, string.Empty);
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
			}
		}
	}
}
