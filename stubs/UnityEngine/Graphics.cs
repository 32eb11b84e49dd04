// Stand-in for Unity's rendering, animation and immediate-mode GUI types: nothing is rendered; they
// keep the state the game sets, and GUI buttons answer the host's taps. Written from the game's
// calls, not the engine's source.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>Reads the PNG's size from its header; false when the bytes are no PNG.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Texture mainTexture;
		public int renderQueue = 2000;

		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
		public Vector2 GetTextureOffset(string property) { Vector2 v; offsets.TryGetValue(property, out v); return v; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];

		public Material material
		{
			get
			{
				if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material() };
				return sharedMaterials[0];
			}
			set { sharedMaterials = new[] { value }; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public int subMeshCount { get { return 1; } }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.objects)
					if (g.activeInHierarchy && g.CompareTag("MainCamera") && g.camera != null && g.camera.enabled) return g.camera;
				return null;
			}
		}

		/// <summary>Perspective projection to pixels, origin at the bottom left; z is the depth.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = (float)Math.Tan(fieldOfView * Math.PI / 360.0) * local.z;
			float w = h * Screen.width / Screen.height;
			return new Vector3((local.x / w + 1) / 2 * Screen.width, (local.y / h + 1) / 2 * Screen.height, local.z);
		}
	}

	/// <summary>Clips have the lengths the host gives with AddClip; the first one is the default.</summary>
	public class Animation : Behaviour
	{
		public Dictionary<string, float> clips = new Dictionary<string, float>();
		string clip, playing;
		float startTime;

		public void AddClip(string name, float length)
		{
			clips[name] = length;
			if (clip == null) clip = name;
		}

		public bool Play() { return Play(clip); }
		public bool Play(string name)
		{
			if (name == null || !clips.ContainsKey(name)) return false;
			playing = name;
			startTime = Time.time;
			return true;
		}

		public void Stop() { playing = null; }

		public bool IsPlaying(string name) { return playing == name && Time.time < startTime + clips[name]; }
		public bool isPlaying { get { return playing != null && IsPlaying(playing); } }
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; }
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	/// <summary>Draws nothing; each element goes into Engine.gui, and Button is true under the host's tap.</summary>
	public static class GUI
	{
		public static int depth;

		static string Name(Texture t) { return t == null ? "none" : t.name; }

		public static void DrawTexture(Rect position, Texture image) { Engine.gui.Add("Texture " + Name(image) + " " + position); }
		public static void Label(Rect position, string text, GUIStyle style) { Engine.gui.Add("Label \"" + text + "\" " + position + " size " + style.fontSize); }

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			Engine.gui.Add("Button " + Name(image) + " " + position);
			if (Engine.tap == null || !position.Contains(Engine.tap.Value)) return false;
			Engine.tap = null;
			return true;
		}
	}
}
