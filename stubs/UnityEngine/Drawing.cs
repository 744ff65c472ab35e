// Stand-in for the Unity engine: drawing classes that keep what is set and draw nothing (GUI, GL, Graphics, Gizmos, materials, textures, lights, particles, cloth).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum LightType { Spot, Directional, Point, Area }

	[Serializable]
	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
		public Texture2D background { get; set; }
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyle() {}
		public GUIStyle(GUIStyle other)
		{
			name = other.name; alignment = other.alignment; fontSize = other.fontSize;
			normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
			hover = new GUIStyleState { textColor = other.hover.textColor, background = other.hover.background };
		}
		public static GUIStyle none { get { return new GUIStyle(); } }
		public string name { get; set; } = "";
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];
		public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
		public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();
		public GUIStyle verticalScrollbarUpButton { get; set; } = new GUIStyle();
		public GUIStyle verticalScrollbarDownButton { get; set; } = new GUIStyle();
	}

	[Serializable]
	public class GUIContent
	{
		public GUIContent() {}
		public GUIContent(string text) { this.text = text; }
		public string text { get; set; } = "";
		public Texture image { get; set; }
	}

	public class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static GUISkin skin { get; set; } = new GUISkin();
		// What this frame's OnGUI pass drew: labels and boxes by text, textures as "[name WxH]" (the host prints it).
		public static readonly List<KeyValuePair<Rect, string>> Host_drawn = new List<KeyValuePair<Rect, string>>();
		static void Drawn(Rect r, string s) { Host_drawn.Add(new KeyValuePair<Rect, string>(r, s)); }
		static void Drawn(Rect r, Texture t) { if (t != null) Drawn(r, "[" + t.name + " " + t.width + "x" + t.height + "]"); }
		public static void Label(Rect position, string text) { Drawn(position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Drawn(position, text); }
		public static void Box(Rect position, string text) { Drawn(position, text); }
		public static void DrawTexture(Rect position, Texture image) { Drawn(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend = true, float imageAspect = 0f) { Drawn(position, image); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend = true) { Drawn(position, image); }
		/// <summary>
		/// The text comes back unchanged because no keyboard input reaches it. Unity returns the
		/// text as the user edited it.
		/// </summary>
		public static string TextArea(Rect position, string text, GUIStyle style) { return text; }
		/// <summary>
		/// Any left-button release inside the rectangle counts, wherever the press began, and
		/// GUI.matrix is ignored. Unity needs the press to start on the button. The mouse y is
		/// flipped because GUI rectangles count down from the top.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			Drawn(position, text);
			Vector3 m = Input.mousePosition;
			float y = Screen.height - m.y;
			return Input.GetMouseButtonUp(0) && m.x >= position.x && m.x < position.x + position.width && y >= position.y && y < position.y + position.height;
		}
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) { return scrollPosition; }
		public static void EndScrollView() {}
	}

	public sealed class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public sealed class GL
	{
		public const int QUADS = 7;
		public static void Begin(int mode) {}
		public static void End() {}
		public static void Color(Color c) {}
		public static void Vertex(Vector3 v) {}
		public static void TexCoord(Vector3 v) {}
		public static void PushMatrix() {}
		public static void PopMatrix() {}
		public static void MultMatrix(Matrix4x4 m) {}
	}

	public sealed class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) {}
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) {}
		public static void Blit(Texture source, Material mat, int pass = -1) {}
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color, Material mat = null) {}
	}

	public sealed class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) {}
		public static void DrawRay(Vector3 from, Vector3 direction) {}
		public static void DrawSphere(Vector3 center, float radius) {}
		public static void DrawWireSphere(Vector3 center, float radius) {}
		public static void DrawCube(Vector3 center, Vector3 size) {}
		public static void DrawWireCube(Vector3 center, Vector3 size) {}
	}

	public sealed class Shader : Object
	{
		public static int globalMaximumLOD { get; set; } = int.MaxValue;
		/// <summary>
		/// Any name yields a new shader named after it, and isSupported is always true. Unity
		/// returns null for a shader it cannot find, and its isSupported depends on the hardware.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public bool isSupported { get { return true; } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(string contents) { shader = new Shader { name = contents }; }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
		public Shader shader { get; set; }
		public int passCount { get { return 1; } }
		public bool SetPass(int pass) { return true; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		/// <summary>
		/// Only names set on this material, or copied from its source material, count here. In
		/// Unity the names its shader declares count. An unset color still reads as white.
		/// </summary>
		public bool HasProperty(string propertyName) { return props.ContainsKey(propertyName); }
		public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
		public Color GetColor(string propertyName) { return props.TryGetValue(propertyName, out var v) && v is Color c ? c : Color.white; }
		public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
		public float GetFloat(string propertyName) { return props.TryGetValue(propertyName, out var v) && v is float f ? f : 0f; }
		public void SetVector(string propertyName, Vector4 vector) { props[propertyName] = vector; }
		public Vector4 GetVector(string propertyName) { return props.TryGetValue(propertyName, out var v) && v is Vector4 f ? f : default(Vector4); }
		public void SetTexture(string propertyName, Texture texture) { props[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return props.TryGetValue(propertyName, out var v) ? v as Texture : null; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) {}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Resize(width, height);
		}
		public TextureFormat format { get; private set; }
		public bool Resize(int width, int height)
		{
			this.width = width; this.height = height;
			pixels = new Color[width * height];
			return true;
		}
		public Color GetPixel(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height ? pixels[y * width + x] : Color.clear; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public void Apply() {}
		/// <summary>
		/// Unlike Unity, nothing is decoded. A PNG only takes its size from the big-endian IHDR
		/// width and height at bytes 16 and 20, and every pixel stays clear. Any other data gives
		/// an 8x8 texture and returns true only for a JPEG start marker.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				Resize(data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]);
				return true;
			}
			bool jpeg = data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8;
			Resize(8, 8);
			return jpeg;
		}
	}

	public sealed class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public sealed class MovieTexture : Texture
	{
		public static float Host_duration = 3f;
		readonly WWW source;
		AudioClip clip;
		bool playing;
		float start;
		internal MovieTexture(WWW source) { this.source = source; }
		/// <summary>
		/// Every movie lasts the host-set Host_duration, whereas Unity uses the media's own length.
		/// isPlaying is a real-time timer that ends that many seconds after Play, and calling Play
		/// while playing keeps the old start time.
		/// </summary>
		public float duration { get { return Host_duration; } }
		public bool isReadyToPlay { get { return source.isDone && source.error == null; } }
		public bool isPlaying { get { return playing && Time.realtimeSinceStartup < start + duration; } }
		public void Play() { if (!isPlaying) start = Time.realtimeSinceStartup; playing = true; }
		public void Stop() { playing = false; }
		public AudioClip audioClip { get { return clip ?? (clip = new AudioClip(name, duration)); } }
	}

	public sealed class Font : Object {}

	public sealed class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
	}

	public sealed class Projector : Behaviour
	{
		public Material material { get; set; }
		public float nearClipPlane { get; set; } = 0.1f;
		public float farClipPlane { get; set; } = 100f;
	}

	public class ParticleEmitter : Behaviour
	{
		public bool emit { get; set; } = true;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public Vector3 localVelocity { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public float emissionRate { get; set; } = 10f;
		public float startSize { get; set; } = 1f;
		public int particleCount { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Emit(int count) { particleCount += count; }
	}

	public class Cloth : Behaviour {}

	public sealed class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public sealed class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}
}
