// Stand-in for the Unity engine (not Unity's code): the engine's components. Nothing is drawn or
// animated; each keeps the values set on it. Colliders are boxes that Physics2D and triggers test.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FilterMode { Point }
	public enum TextureWrapMode { Clamp }
	public enum WrapMode { Once = 1, ClampForever = 8 }

	// An orthographic camera over the whole screen, looking along +z from its position.
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float half = orthographicSize, aspect = (float)Screen.width / Screen.height;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * half * aspect, c.y + (p.y / Screen.height * 2 - 1) * half, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float half = orthographicSize, aspect = (float)Screen.width / Screen.height;
			return new Vector3(((p.x - c.x) / (half * aspect) + 1) / 2 * Screen.width, ((p.y - c.y) / half + 1) / 2 * Screen.height, p.z - c.z);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Texture : Object
	{
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}

	public sealed class Texture2D : Texture
	{
		readonly int width, height;
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int w, int h)
		{
			var block = new Color[w * h];
			for (int j = 0; j < h; j++) Array.Copy(pixels, (y + j) * width + x, block, j * w, w);
			return block;
		}
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void SetPixels(int x, int y, int w, int h, Color[] colors)
		{
			for (int j = 0; j < h; j++) Array.Copy(colors, j * w, pixels, (y + j) * width + x, w);
		}
		public void Apply() { }
	}

	public sealed class Sprite : Object
	{
		public Rect rect;
		public Rect textureRect;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
		/// <summary>
		/// This gives the stored Material itself, so renderers sharing one all change together,
		/// unlike Unity, where material hands this renderer its own copy on first use.
		/// </summary>
		public Material material {
			get {
				if (materials.Length == 0) materials = new[] { new Material() };
				return materials[0];
			}
			set {
				if (materials.Length == 0) materials = new Material[1];
				materials[0] = value;
			}
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public sealed class MeshRenderer : Renderer { }
	public sealed class ParticleSystemRenderer : Renderer { }

	public sealed class TextMesh : Component
	{
		public string text = string.Empty;
		public int fontSize;
		public Color color = Color.white;
	}

	public sealed class ParticleSystem : Component
	{
		public void Play() { }
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		internal AnimatorStateInfo(string state) { this.state = state; }
		public bool IsName(string name) { return name == state || name == "Base Layer." + state; }
		public int nameHash { get { return Animator.StringToHash("Base Layer." + state); } }
	}

	public struct AnimationInfo { }

	// Keeps its parameters; its current state is what the engine's part last played.
	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		string state = string.Empty;

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int v; ints.TryGetValue(name, out v); return v; }
		/// <summary>
		/// A trigger is kept as a bool that stays true, since nothing consumes it here, unlike
		/// Unity, which resets a trigger when a transition uses it.
		/// </summary>
		public void SetTrigger(string name) { bools[name] = true; }
		public void Play(string stateName) { state = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(state); }
		public AnimationInfo[] GetCurrentAnimationClipState(int layer) { return new AnimationInfo[0]; }

		public static int StringToHash(string name)
		{
			unchecked {
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}
	}

	public sealed class AnimationClip : Object { }

	public sealed class AnimationState
	{
		public float time;
		public float speed = 1;
		public float length;
		public WrapMode wrapMode;
	}

	// Keeps its clip states and what was last played.
	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string played;

		/// <summary>
		/// An unknown name gets a fresh AnimationState here, where Unity gives null.
		/// </summary>
		public AnimationState this[string name] {
			get {
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}
		public bool Play() { played = clip ? clip.name : string.Empty; return true; }
		public bool Play(string name) { played = name; return true; }
	}

	public sealed class Rigidbody2D : Component { }
	public sealed class Collision2D { }

	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		internal virtual Vector2 Size { get { return new Vector2(1, 1); } }

		internal Rigidbody2D Body()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				Rigidbody2D b = t.GetComponent<Rigidbody2D>();
				if (b) return b;
			}
			return null;
		}

		// The box in world space: its lower-left and upper-right corners.
		internal void Box(out Vector2 min, out Vector2 max)
		{
			// Rotation is ignored, so a turned collider keeps an upright box, unlike Unity, where
			// 2D colliders turn with their transform.
			Vector3 s = transform.lossyScale, p = transform.position;
			float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
			float hx = Math.Abs(Size.x * s.x) / 2, hy = Math.Abs(Size.y * s.y) / 2;
			min = new Vector2(cx - hx, cy - hy);
			max = new Vector2(cx + hx, cy + hy);
		}

		internal bool Contains(Vector2 p)
		{
			Vector2 min, max;
			Box(out min, out max);
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
		}

		internal bool Overlaps(Collider2D other)
		{
			Vector2 a0, a1, b0, b1;
			Box(out a0, out a1);
			other.Box(out b0, out b1);
			return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y;
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 Size { get { return size; } }
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2 Size { get { return new Vector2(radius * 2, radius * 2); } }
	}

	public sealed class PolygonCollider2D : Collider2D { }
}
