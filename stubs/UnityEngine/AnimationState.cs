// Stand-in for the Unity engine: AnimationState (time, speed, weight fades, wrap modes and clip events of one clip in an Animation).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class AnimationState : TrackedReference
	{
		readonly Animation animation;
		readonly List<Transform> mixing = new List<Transform>();
		float target, rate;
		bool fading, stopWhenFaded;

		internal AnimationState(Animation animation, AnimationClip clip, string name)
		{
			this.animation = animation;
			this.clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
		}

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public float normalizedSpeed { get { return length > 0f ? speed / length : 0f; } set { speed = value * length; } }

		/// <summary>
		/// This stub only records the transform and ignores recursive, unlike Unity, where mixing
		/// transforms limit the state to animating those bones (and their children when recursive).
		/// </summary>
		public void AddMixingTransform(Transform mix, bool recursive = true) { mixing.Add(mix); }

		internal void Stop()
		{
			enabled = fading = false;
			weight = time = 0f;
		}

		internal void Fade(float to, float duration, bool stop)
		{
			stopWhenFaded = stop;
			target = to;
			fading = duration > 0f;
			if (fading) rate = Mathf.Abs(to - weight) / duration;
			else weight = to;
			if (!fading && stop && to <= 0f) Stop();
		}

		internal void StepWeight(float dt)
		{
			if (!fading) return;
			weight = Mathf.MoveTowards(weight, target, rate * dt);
			if (weight != target) return;
			fading = false;
			if (stopWhenFaded && target <= 0f) Stop();
		}

		// Moves time on by delta, fires the clip events passed (while the state has weight), then applies the wrap mode.
		internal void Advance(float delta)
		{
			WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : animation.wrapMode != WrapMode.Default ? animation.wrapMode : WrapMode.Once;
			float from = time, to = time + delta, len = length;
			time = to;
			if (weight > 0f && clip.events.Count > 0) {
				float lo = Mathf.Min(from, to), hi = Mathf.Max(from, to);
				if ((mode == WrapMode.Loop || mode == WrapMode.PingPong) && len > 1e-4f) {
					for (float k = Mathf.Floor(lo / len) - 1f; k * len < hi; k++)
						foreach (AnimationEvent e in clip.events.ToArray())
							if (k * len + e.time >= lo && k * len + e.time < hi) Send(e);
				}
				else
					foreach (AnimationEvent e in clip.events.ToArray())
						if (e.time >= lo && (e.time < hi || hi >= len && e.time <= len)) Send(e);
			}
			if (mode == WrapMode.Once && time == to && (delta >= 0f ? to >= len : to <= 0f)) Stop();
		}

		void Send(AnimationEvent e)
		{
			animation.gameObject.SendMessage(e.functionName, Argument(e), e.messageOptions);
		}

		// As in Unity, the receiving method's parameter type picks which of the event's values it gets.
		object Argument(AnimationEvent e)
		{
			foreach (Component c in animation.GetComponents(typeof(MonoBehaviour)))
				for (System.Type t = c.GetType(); t != null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						ParameterInfo[] ps = m.Name == e.functionName ? m.GetParameters() : null;
						if (ps == null || ps.Length > 1) continue;
						System.Type p = ps.Length == 0 ? null : ps[0].ParameterType;
						if (p == null) return null;
						if (p == typeof(string)) return e.stringParameter;
						if (p == typeof(float)) return e.floatParameter;
						if (p == typeof(int)) return e.intParameter;
						return p == typeof(AnimationEvent) ? (object)e : e.objectReferenceParameter;
					}
			return null;
		}
	}
}
