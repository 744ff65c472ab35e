// Stand-in for the Unity engine: Application, RuntimePlatform, Screen, SystemInfo, PlayerPrefs, Resources, Debug, LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7 }

	public sealed class Application
	{
		internal static int level = -1;
		public static string Host_absoluteURL = "file://" + Directory.GetCurrentDirectory().Replace('\\', '/') + "/game.unity3d";
		public static RuntimePlatform Host_platform = RuntimePlatform.WindowsWebPlayer;
		public static Action<string> Host_externalEval;
		public static string Host_unityVersion = "4.3.4f1";

		public static int loadedLevel { get { return level; } }
		public static string loadedLevelName { get { return level >= 0 ? Engine.scenes[level].Key : ""; } }
		public static bool isLoadingLevel { get { return Engine.pendingLevel >= 0; } }
		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Engine.scenes.Count) Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			else Engine.pendingLevel = index;
		}
		public static void LoadLevel(string name) { LoadLevel(Engine.scenes.FindIndex(s => s.Key == name)); }
		public static bool CanStreamedLevelBeLoaded(string name) { return Engine.scenes.Exists(s => s.Key == name); }
		public static bool CanStreamedLevelBeLoaded(int index) { return index >= 0 && index < Engine.scenes.Count; }
		/// <summary>
		/// A level counts as fully streamed as soon as it is listed, so progress is only ever 0 or
		/// 1; Unity's web player reports partial progress while a streamed level downloads.
		/// </summary>
		public static float GetStreamProgressForLevel(string name) { return CanStreamedLevelBeLoaded(name) ? 1f : 0f; }
		public static float GetStreamProgressForLevel(int index) { return CanStreamedLevelBeLoaded(index) ? 1f : 0f; }

		public static string absoluteURL { get { return Host_absoluteURL; } }
		public static string dataPath { get { string u = Host_absoluteURL.Split('?')[0]; return u.Substring(0, u.LastIndexOf('/')); } }
		public static RuntimePlatform platform { get { return Host_platform; } }
		public static bool isEditor { get { return Host_platform == RuntimePlatform.OSXEditor || Host_platform == RuntimePlatform.WindowsEditor; } }
		public static bool isWebPlayer { get { return Host_platform == RuntimePlatform.OSXWebPlayer || Host_platform == RuntimePlatform.WindowsWebPlayer; } }
		/// <summary>
		/// Always true here, even when platform is an editor value; in Unity it is false in edit
		/// mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string unityVersion { get { return Host_unityVersion; } }
		/// <summary>
		/// Only hands the script to Host_externalEval and does nothing when that is unset; Unity's
		/// web player runs it in the hosting page.
		/// </summary>
		public static void ExternalEval(string script) { Host_externalEval?.Invoke(script); }
		public static void ExternalCall(string functionName, params object[] args)
		{
			var parts = Array.ConvertAll(args, a => a is string s ? "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"" : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture));
			ExternalEval(functionName + "(" + string.Join(",", parts) + ");");
		}
	}

	public sealed class Screen
	{
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 600;
		public static bool fullScreen { get; set; }
	}

	public sealed class SystemInfo
	{
		public static string Host_graphicsDeviceName = "Stand-in Graphics";
		public static int Host_graphicsDeviceID;
		public static bool Host_supportsImageEffects = true;
		public static int graphicsDeviceID { get { return Host_graphicsDeviceID; } }
		public static string graphicsDeviceName { get { return Host_graphicsDeviceName; } }
		/// <summary>
		/// These are fixed values, not read from the hardware as Unity's are.
		/// </summary>
		public static string graphicsDeviceVendor { get { return "Stand-in"; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static bool supportsImageEffects { get { return Host_supportsImageEffects; } }
		public static int systemMemorySize { get { return 4096; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string processorType { get { return "Stand-in CPU"; } }
	}

	public sealed class PlayerPrefs
	{
		static string path;
		public static string Host_path { get { return path; } set { path = value; prefs = null; } }
		static Dictionary<string, JsonElement> prefs;
		static Dictionary<string, JsonElement> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = Host_path != null && File.Exists(Host_path)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Host_path))
						: new Dictionary<string, JsonElement>();
				return prefs;
			}
		}
		/// <summary>
		/// Every change is written to the Host_path file at once; Unity keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		static void Put(string key, object value) { Prefs[key] = JsonSerializer.SerializeToElement(value); Save(); }
		public static void Save() { if (Host_path != null) File.WriteAllText(Host_path, JsonSerializer.Serialize(Prefs)); }
		public static void Host_Reload() { prefs = null; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		public static void SetString(string key, string value) { Put(key, value); }
		public static void SetInt(string key, int value) { Put(key, value); }
		public static void SetFloat(string key, float value) { Put(key, value); }
		public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue; }
	}

	public sealed class Resources
	{
		public static readonly Dictionary<string, Object> Host_objects = new Dictionary<string, Object>();
		public static Object Load(string path) { return Host_objects.TryGetValue(path, out var o) ? o : null; }
	}

	public sealed class Debug
	{
		static void Write(string kind, object message, Object context)
		{
			Console.WriteLine("[" + kind + "] " + message + (context != null ? " (" + context.name + ")" : ""));
		}
		public static void Log(object message) { Write("Log", message, null); }
		public static void Log(object message, Object context) { Write("Log", message, context); }
		public static void LogWarning(object message) { Write("Warning", message, null); }
		public static void LogWarning(object message, Object context) { Write("Warning", message, context); }
		public static void LogError(object message) { Write("Error", message, null); }
		public static void LogError(object message, Object context) { Write("Error", message, context); }
		/// <summary>
		/// Break and the two Draw methods do nothing here; Unity pauses the editor and draws lines
		/// in the Scene view.
		/// </summary>
		public static void Break() {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) {}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) {}
	}

	public struct LayerMask
	{
		static readonly string[] layers = new string[32];
		static LayerMask() { layers[0] = "Default"; layers[1] = "TransparentFX"; layers[2] = "Ignore Raycast"; layers[4] = "Water"; }
		public static void Host_SetLayer(int layer, string name) { layers[layer] = name; }

		int mask;
		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
		public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? layers[layer] ?? "" : ""; }
	}
}
