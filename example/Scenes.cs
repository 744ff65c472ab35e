// The scenes the game's code loads, built as the editor's scene files would hold them: objects,
// components and their inspector values. Art is left out.
using UnityEngine;

public static partial class Scenes {
	public static void Register() {
		Host.RegisterScene(Program.FirstScene, Title);
	}

	/// <summary>A new object, optionally under a parent and with a tag.</summary>
	public static GameObject Obj(string name, Transform parent = null, string tag = null) {
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		if (tag != null) go.tag = tag;
		return go;
	}

	static void Title() {
		Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
	}

	/// <summary>The screen rectangle (GUI pixels) of a clickable object, for the play script's click.</summary>
	public static bool ScreenRect(GameObject go, out Rect r) {
		r = new Rect();
		return false;
	}
}
