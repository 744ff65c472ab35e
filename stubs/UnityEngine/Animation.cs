// Stand-in for the Unity engine: Animation (legacy playback of clips: Play, CrossFade, Blend, layers, sync, events).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		sealed class Run
		{
			public bool started;
			public readonly List<AnimationState> states = new List<AnimationState>();
			public readonly HashSet<int> synced = new HashSet<int>();
		}
		Run run;

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		List<AnimationState> States
		{
			get {
				if (run == null) run = new Run();
				if (clip != null && !run.states.Exists(s => s.name == clip.name)) run.states.Add(new AnimationState(this, clip, clip.name));
				return run.states;
			}
		}

		public AnimationState this[string name] { get { return States.Find(s => s.name == name); } }

		public bool isPlaying { get { return States.Exists(s => s.enabled); } }

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return clip != null && Play(clip.name, mode); }
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in States)
				if (!ReferenceEquals(s, state) && (mode == PlayMode.StopAll || s.layer == state.layer)) s.Stop();
			state.enabled = true;
			state.Fade(1f, 0f, false);
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState state = this[animation];
			if (state == null) return;
			foreach (AnimationState s in States)
				if (!ReferenceEquals(s, state) && s.enabled && (mode == PlayMode.StopAll || s.layer == state.layer)) s.Fade(0f, fadeLength, true);
			state.enabled = true;
			state.Fade(1f, fadeLength, false);
		}

		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			AnimationState state = this[animation];
			if (state == null) return;
			state.enabled = true;
			state.Fade(targetWeight, fadeLength, false);
		}

		public void Stop() { foreach (AnimationState s in States) s.Stop(); }

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) s.Stop();
		}

		/// <summary>
		/// Sample does nothing in this stub, unlike Unity, which applies the current time and
		/// weight of the enabled states to the animated object right away.
		/// </summary>
		public void Sample() { }

		// From now on the layer's enabled states play at their weighted normalized speed.
		public void SyncLayer(int layer)
		{
			if (run == null) run = new Run();
			run.synced.Add(layer);
		}

		public int GetClipCount() { return States.Count; }

		public void AddClip(AnimationClip clip, string newName)
		{
			List<AnimationState> states = States;
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState(this, clip, newName));
		}

		public void RemoveClip(string clipName) { States.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { States.RemoveAll(s => s.clip == clip); }

		// A copy made by Instantiate gets the same clips, nothing playing.
		internal override void Internal_Cloned(Component src, Dictionary<Object, Object> map)
		{
			run = null;
			foreach (AnimationState s in ((Animation)src).States) AddClip(s.clip, s.name);
		}

		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

		internal static void Internal_UpdateAll(float deltaTime)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Animation))) {
				Animation a = (Animation)o;
				if (a != null && a.enabled && a.gameObject.activeInHierarchy) a.Step(deltaTime);
			}
		}

		void Step(float dt)
		{
			AnimationState[] states = States.ToArray();
			if (!run.started) {
				run.started = true;
				if (playAutomatically && clip != null && !isPlaying) Play();
			}
			foreach (AnimationState s in states)
				if (s.enabled) s.StepWeight(dt);
			Dictionary<int, float> layerSpeed = new Dictionary<int, float>();
			foreach (int layer in run.synced) {
				float w = 0f, v = 0f;
				foreach (AnimationState s in states)
					if (s.enabled && s.layer == layer && s.length > 0f) { w += s.weight; v += s.weight * s.normalizedSpeed; }
				layerSpeed[layer] = w > 0f ? v / w : 0f;
			}
			foreach (AnimationState s in states) {
				float normalized;
				if (s.enabled) s.Advance(dt * (layerSpeed.TryGetValue(s.layer, out normalized) ? normalized * s.length : s.speed));
			}
		}
	}
}
