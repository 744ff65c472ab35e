// The scenes the game's code loads, built as the editor's scene files would hold them: objects,
// components and their inspector values. Art is left out. Each part builds its objects in its own
// Scenes.<part>.cs.
using UnityEngine;

public static partial class Scenes {
	public const string Title = "1. ReallyMainMenu", IntroVideo = "2. IntroVideo", Level = "2. Level",
		Result = "3. ResultScreen";

	public static void Register() {
		Host.RegisterScene(Title, TitleScene);
		Host.RegisterScene(IntroVideo, IntroVideoScene);
		Host.RegisterScene(Level, LevelScene);
		Host.RegisterScene(Result, ResultScene);
	}

	/// <summary>A new object, optionally under a parent and with a tag.</summary>
	public static GameObject Obj(string name, Transform parent = null, string tag = null) {
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>The screen rectangle (GUI pixels) of a clickable object, for the play script's click.</summary>
	public static bool ScreenRect(GameObject go, out Rect r) {
		var b = go.GetComponent<HUDButton>();
		r = b != null ? Master2D.Rectangle(b.elemBackground) : new Rect();
		return b != null;
	}
}
