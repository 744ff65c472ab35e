// Stand-in for the Unity engine: the host's side (scenes, frames, reset, prefabs) that the example and the tests drive.
using System;

namespace UnityEngine
{
	public static class Host
	{
		public static float frameStep = 1f / 60f;
		public static int exceptions;

		public static void RegisterScene(string name, Action build)
		{
			var entry = new System.Collections.Generic.KeyValuePair<string, Action>(name, build);
			int i = Engine.scenes.FindIndex(s => s.Key == name);
			if (i >= 0) Engine.scenes[i] = entry; else Engine.scenes.Add(entry);
		}
		public static void LoadScene(string nameOrNull)
		{
			int i = nameOrNull == null ? 0 : Engine.scenes.FindIndex(s => s.Key == nameOrNull);
			if (i < 0) throw new ArgumentException("Scene not registered: " + nameOrNull);
			Engine.LoadNow(i);
		}
		public static void Frame() { Engine.Frame(frameStep); }
		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }
		public static void Reset() { Engine.Reset(); exceptions = 0; }
		// Marks a GameObject as a prefab: kept out of the scene (no messages, not found, kept on loads); Instantiate gives live copies.
		public static GameObject Prefab(GameObject go) { go.isPrefab = true; Engine.Refresh(go); return go; }
		// Runs the action like a scene builder: Awake/OnEnable of the objects it makes come after it returns.
		public static void Build(Action build) { Engine.Build(build); }
	}
}
