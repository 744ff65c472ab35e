// The host's part of the game: registers the scenes the code loads, loads the title scene, runs frames
// at 1/60 s with the player's input from a play script and prints the log.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program {
	public const string FirstScene = Scenes.Title;

	public static int Main(string[] args) {
		string script = args.Length > 0 ? args[0] : "example/play.txt";
		Start();
		new PlayScript(Console.Out).Run(File.ReadAllLines(script));
		return 0;
	}

	/// <summary>Sets the engine up as the host would and loads the title scene.</summary>
	public static void Start() {
		Host.Reset();
		Application.Host_absoluteURL = WebServer.Start(Path.Combine(RepoDir(), "web")) + "game.unity3d";
		Application.Host_externalEval = WebPage.Eval;
		PlayerPrefs.Host_path = Path.Combine(AppContext.BaseDirectory, "prefs.json");
		UnityEngine.Random.seed = 1;
		Scenes.Register();
		Host.LoadScene(FirstScene);
	}

	/// <summary>The project's folder (the one holding web/), found up from the program's own folder.</summary>
	public static string RepoDir() {
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "web"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}
}

/// <summary>
/// Runs a play script, one command a line: wait S | press K | hold K | release K | axis NAME V |
/// click OBJECT | load SCENE | until SCENE (runs frames until the game has loaded it) | show OBJECT. K is a KeyCode name, "mouse" or a button name
/// (a number, e.g. "2", is a button name).
/// </summary>
public class PlayScript {
	readonly TextWriter log;

	public PlayScript(TextWriter log) { this.log = log; }

	public void Run(string[] lines) {
		foreach (string raw in lines) {
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			log.WriteLine("> " + line);
			Do(line.Split(new[] { ' ' }, 2));
		}
	}

	public static void Frames(float seconds) {
		for (int i = 0; i < Mathf.Max(1, Mathf.RoundToInt(seconds / Host.frameStep)); i++) Host.Frame();
	}

	void Do(string[] cmd) {
		string arg = cmd.Length > 1 ? cmd[1].Trim() : "";
		switch (cmd[0]) {
		case "wait": Frames(float.Parse(arg, CultureInfo.InvariantCulture)); break;
		case "press": Set(arg, true); Host.Frame(); Set(arg, false); Host.Frame(); break;
		case "hold": Set(arg, true); Host.Frame(); break;
		case "release": Set(arg, false); Host.Frame(); break;
		case "axis":
			string[] a = arg.Split(' ');
			Input.Host_SetAxis(a[0], float.Parse(a[1], CultureInfo.InvariantCulture));
			Host.Frame();
			break;
		case "click": Click(arg); break;
		case "load": Application.LoadLevel(arg); Host.Frame(); break;
		case "until":
			for (int i = 0; i < 3600 && Application.loadedLevelName != arg; i++) Host.Frame();
			break;
		case "show": Show(arg); break;
		default: log.WriteLine("unknown command " + cmd[0]); break;
		}
	}

	static void Set(string name, bool down) {
		KeyCode key;
		if (name == "mouse") Input.Host_SetMouseButton(0, down);
		else if (!char.IsDigit(name[0]) && Enum.TryParse(name, true, out key)) Input.Host_SetKey(key, down);
		else Input.Host_SetButton(name, down);
	}

	GameObject Find(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) log.WriteLine("found no object named " + name);
		return go;
	}

	void Click(string name) {
		GameObject go = Find(name);
		if (go == null) return;
		Rect r;
		if (!Scenes.ScreenRect(go, out r)) {
			log.WriteLine(name + " has no screen rectangle");
			return;
		}
		Input.Host_SetMousePosition(new Vector3(r.center.x, Screen.height - r.center.y, 0));
		Host.Frame();
		Set("mouse", true);
		Host.Frame();
		Set("mouse", false);
		Host.Frame();
	}

	void Show(string name) {
		GameObject go = Find(name);
		if (go == null) return;
		log.WriteLine(name + " at " + go.transform.position + (go.activeSelf ? "" : " (inactive)"));
		foreach (Component c in go.GetComponents<Component>()) {
			Type t = c.GetType();
			bool off = c is Behaviour ? !((Behaviour)c).enabled : c is Renderer && !((Renderer)c).enabled;
			log.WriteLine("  " + t.Name + (off ? " (disabled)" : ""));
			foreach (var f in t.GetFields()) {
				if (f.IsStatic) continue;
				log.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c)));
			}
			// The engine's own components show their settings, as the inspector does.
			if (t.Namespace != "UnityEngine" || c is Transform) continue;
			if (c is Animation)
				foreach (AnimationState s in (Animation)c)
					if (s.enabled) log.WriteLine("    playing " + s.name + " time " + s.time.ToString("0.00") + " weight " + s.weight.ToString("0.00"));
			foreach (var p in t.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly)) {
				if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && (p.PropertyType.IsPrimitive || p.PropertyType.IsValueType && p.PropertyType.Namespace == "UnityEngine"))
					log.WriteLine("    " + p.Name + " = " + Format(p.GetValue(c)));
			}
		}
	}

	static string Format(object v) {
		if (v is UnityEngine.Object) return (UnityEngine.Object)v ? ((UnityEngine.Object)v).name : "null";
		if (v is Array) return "[" + ((Array)v).Length + "]";
		return v == null ? "null" : v.ToString();
	}
}
