// Stand-in for the Unity engine: AnimationClip, a placeholder clip with a name, a length, a wrap mode and events.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }

		public float length { get; private set; }
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
		// Host-facing: the root motion the clip carries (units per second, in the animated object's space).
		public Vector3 rootVelocity { get; set; }

		public void AddEvent(AnimationEvent evt)
		{
			events.Add(evt);
			events.Sort((a, b) => a.time.CompareTo(b.time));
		}
	}
}
