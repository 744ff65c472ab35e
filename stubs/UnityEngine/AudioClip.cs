// Stand-in for the Unity engine: AudioClip, a placeholder sound with a name and a length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; private set; }
	}
}
