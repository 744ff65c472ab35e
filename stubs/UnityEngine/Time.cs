// Stand-in for the Unity engine: Time (scaled frame time, fixed step, real time).
namespace UnityEngine
{
	/// <summary>
	/// A host loop advances the clock through the internal fields. Unity's fixedTime and
	/// unscaledDeltaTime are absent.
	/// </summary>
	public sealed class Time
	{
		internal static double t, real, fixedT, levelStart;
		internal static float dt;
		internal static int frames;
		internal static bool inFixed;

		public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
		public static float timeScale { get; set; } = 1f;
		public static float time { get { return (float)(inFixed ? fixedT : t); } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeSinceLevelLoad { get { return (float)(t - levelStart); } }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get { return frames; } }

		internal static void Reset()
		{
			t = real = fixedT = levelStart = 0;
			dt = 0f;
			frames = 0;
			inFixed = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
