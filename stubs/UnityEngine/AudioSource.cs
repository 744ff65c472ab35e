// Stand-in for the Unity engine: AudioSource (keeps its settings; playback is a timer over the clip's length).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		// seen: playOnAwake is settled.
		sealed class Run
		{
			public bool playing, paused, seen;
			public float time, delay;
			public readonly List<float> shots = new List<float>();
		}
		Run run;
		Run R { get { return run ?? (run = new Run()); } }

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; }
		public int priority { get; set; } = 128;
		public bool ignoreListenerVolume { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public float panLevel { get; set; } = 1f;
		public float spread { get; set; }
		public float time { get { return R.time; } set { R.time = value; } }
		public bool isPlaying { get { return R.playing || R.shots.Count > 0; } }

		// delay is in samples at 44.1 kHz, as in Unity 4. Play after Pause resumes.
		public void Play(ulong delay = 0)
		{
			Run r = R;
			if (!r.paused) r.time = 0f;
			r.paused = false;
			r.seen = true;
			r.playing = clip != null;
			r.delay = delay / 44100f;
		}

		public void Stop()
		{
			Run r = R;
			r.playing = r.paused = false;
			r.seen = true;
			r.time = 0f;
			r.shots.Clear();
		}

		public void Pause()
		{
			Run r = R;
			r.paused = r.playing;
			r.playing = false;
			r.seen = true;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null) R.shots.Add(clip.length);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Object.Destroy(go, clip.length * Mathf.Max(Time.timeScale, 0.01f));
		}

		// A copy made by Instantiate starts silent.
		internal override void Internal_Cloned(Component src, Dictionary<Object, Object> map) { run = null; }

		internal static void Internal_UpdateAll(float deltaTime)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(AudioSource))) {
				AudioSource s = (AudioSource)o;
				if (s != null) s.Step(deltaTime);
			}
		}

		void Step(float dt)
		{
			Run r = R;
			if (!enabled || !gameObject.activeInHierarchy) {
				if (r.seen) Stop();
				r.seen = false;
				return;
			}
			if (!r.seen) {
				r.seen = true;
				if (playOnAwake && clip != null && !r.playing) Play();
			}
			// Only a clock runs here, so no sound is made: time advances by dt times the absolute
			// pitch, so a negative pitch does not play backwards as it does in Unity.
			float d = dt * Mathf.Abs(pitch);
			for (int i = r.shots.Count - 1; i >= 0; i--)
				if ((r.shots[i] -= d) <= 0f) r.shots.RemoveAt(i);
			if (!r.playing) return;
			if (r.delay > 0f) {
				r.delay -= dt;
				return;
			}
			r.time += d;
			float len = clip != null ? clip.length : 0f;
			if (r.time < len) return;
			if (loop && len > 0f) r.time %= len;
			else {
				r.playing = false;
				r.time = 0f;
			}
		}
	}
}
