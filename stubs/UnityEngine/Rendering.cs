// Stand-in for the Unity engine: rendering, GUI and audio components (Renderer, Material, Texture, Camera,
// GUITexture, GUIText, TextMesh, Animator, AudioSource). Nothing is drawn or played; values are kept and
// audio calls are recorded in Engine.Sounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public int renderQueue { get; set; } = -1;
		/// <summary>Old API: a material from shader source text.</summary>
		public Material(string contents) { shader = new Shader { name = contents }; }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset; renderQueue = source.renderQueue;
			foreach (var p in source.floats) floats[p.Key] = p.Value;
		}
		public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
		public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out var v) ? v : 0;
	}

	public class Texture : Object
	{
		internal int widthValue = 1, heightValue = 1;
		public int width => widthValue;
		public int height => heightValue;
	}

	public class Texture2D : Texture
	{
		readonly Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			widthValue = width; heightValue = height;
			pixels = new Color[Math.Max(0, width * height)];
		}
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
		public Color GetPixel(int x, int y) => x >= 0 && y >= 0 && x < width && y < height ? pixels[y * width + x] : Color.clear;
		public void Apply() { }
	}

	public class Renderer : Component
	{
		Material current = new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" };
		bool ownsMaterial = true;
		public bool enabled { get; set; } = true;
		/// <summary>This renderer's own material: a shared one is copied on first read, like Unity.</summary>
		public Material material
		{
			get
			{
				if (!ownsMaterial && current != null) { current = new Material(current) { name = current.name + " (Instance)" }; ownsMaterial = true; }
				return current;
			}
			set { current = value; ownsMaterial = false; }
		}
		public Material sharedMaterial { get => current; set { current = value; ownsMaterial = false; } }
		internal override void AfterClone() => ownsMaterial = false;
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0);
		public float aspect => (float)Screen.width / Screen.height;
		/// <summary>The first enabled Camera on an active scene object.</summary>
		public static Camera main
		{
			get
			{
				foreach (var g in Engine.SceneObjects())
					if (g.activeInHierarchy) foreach (var c in g.components) if (c is Camera cam && cam.enabled) return cam;
				return null;
			}
		}
		/// <summary>A ray from the near plane through the screen point (pixels, origin bottom-left).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float h = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			var local = new Vector3((2 * position.x / Screen.width - 1) * h * aspect, (2 * position.y / Screen.height - 1) * h, 1);
			Quaternion r = transform.rotation;
			return new Ray(transform.position + r * (local * nearClipPlane), r * local);
		}
	}

	public class GUIElement : Behaviour
	{
		/// <summary>The element's rectangle on screen in pixels (origin bottom-left).</summary>
		public virtual Rect GetScreenRect() => new Rect();
		public Rect GetScreenRect(Camera camera) => GetScreenRect();
		public bool HitTest(Vector3 screenPosition) => GetScreenRect().Contains(screenPosition);
		public bool HitTest(Vector3 screenPosition, Camera camera) => HitTest(screenPosition);
		internal Vector2 ScreenAnchor() { Vector3 p = transform.position; return new Vector2(p.x * Screen.width, p.y * Screen.height); }
	}

	public class GUITexture : GUIElement
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
		/// <summary>pixelInset moved by transform.position x Screen size.</summary>
		public override Rect GetScreenRect()
		{
			Vector2 a = ScreenAnchor();
			return new Rect(pixelInset.x + a.x, pixelInset.y + a.y, pixelInset.width, pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		Material materialValue;
		public string text { get; set; } = "";
		public Vector2 pixelOffset { get; set; }
		public int fontSize { get; set; }
		public Font font { get; set; }
		public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
		public float lineSpacing { get; set; } = 1;
		public Color color { get => material.color; set => material.color = value; }
		public Material material { get => materialValue ??= new Material(Shader.Find("GUI/Text Shader")) { name = "Font Material" }; set => materialValue = value; }
		internal override void AfterClone() { if (materialValue != null) materialValue = new Material(materialValue); }
		/// <summary>An estimate from fontSize (16 when 0) and the longest line, placed by the anchor.</summary>
		public override Rect GetScreenRect()
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (var l in lines) longest = Math.Max(longest, l.Length);
			float size = fontSize > 0 ? fontSize : 16, w = longest * size * 0.5f, h = lines.Length * size * lineSpacing;
			Vector2 p = ScreenAnchor() + pixelOffset;
			int a = (int)anchor;
			return new Rect(p.x - w * (a % 3) / 2, p.y - h * (2 - a / 3) / 2, w, h);
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public TextAnchor anchor { get; set; }
		public float lineSpacing { get; set; } = 1;
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1;
		public Font font { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Font : Object
	{
		public Material material { get; set; } = new Material(Shader.Find("GUI/Text Shader")) { name = "Font Material" };
	}

	public class LensFlare : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float brightness { get; set; } = 1;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public float speed { get; set; } = 1;
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
		internal override void AfterClone() => bools = new Dictionary<string, bool>(bools);
	}

	public class AudioClip : Object { }

	/// <summary>Plays nothing: each Play/PlayOneShot records the clip's name in Engine.Sounds.</summary>
	public class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>Plays the clip when the object awakes (as the scene loads), as in Unity, where it is on by default.</summary>
		public bool playOnAwake { get; set; } = true;
		public void Play() { if (clip != null) { Engine.Sounds.Add(clip.name); isPlaying = true; } }
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) Engine.Sounds.Add(clip.name); }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1;
	}
}
