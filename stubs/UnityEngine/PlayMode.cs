// Stand-in for the Unity engine: PlayMode.
namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
}
