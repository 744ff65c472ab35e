/*
 * Keeps one Channel component per Identifier value, all on a single "Audio Channels" GameObject
 * that survives scene loads and is built in the static constructor. A channel's volume is the
 * lowest of its per-caller modifiers, or 1 when there are none. Each change is pushed to
 * subscribed callbacks such as AudioPlayer's, and fades rewrite a caller's modifier every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Channel : MonoBehaviour {

	static Dictionary<Identifier, Channel> channelMap;

	protected struct FadeData {
		public FadeData(UnityEngine.Object caller, float volume, float duration) {
			this.caller = caller;
			this.volume = volume;
			this.duration = duration;
		}
		internal float volume;
		internal float duration;
		internal UnityEngine.Object caller;
	}

	public enum Identifier {
		MUSIC,
		SFX,
		INTERFACE,
		VOICES
	}

	List<Action<float>> volumeListeners = new List<Action<float>>();

	protected float volume = 1;

	static GameObject _go;
	public static GameObject go {
		get {
			if (_go == null) {
				_go = new GameObject("Audio Channels");
				DontDestroyOnLoad(_go);
			}
			return _go;
		}
	}

	Dictionary<UnityEngine.Object, float> volumeModifiers = new Dictionary<UnityEngine.Object, float>();
	// The newest fade of each caller; an earlier fade of the same caller stops once replaced.
	Dictionary<UnityEngine.Object, int> fades = new Dictionary<UnityEngine.Object, int>();
	int fadeCount;

	/// <summary>
	/// Runs on first use of the type, so every channel exists before GetChannel is reached.
	/// </summary>
	static Channel(){
		InitChannelMap();
	}

	static void InitChannelMap() {
		channelMap = new Dictionary<Identifier, Channel>();
		var identifierType = typeof(Identifier);
		var values = Enum.GetValues(identifierType);
		foreach (int id in values) {
			Channel channel = go.AddComponent<Channel>();
			Identifier identifier = (Identifier)Enum.ToObject(identifierType, id);
			channelMap.Add(identifier, channel);
		}
	}

	public static Channel GetChannel(Identifier channel) {
		// Throws KeyNotFoundException for a value outside the enum.
		return channelMap[channel];
	}

	public float GetVolume() {
		return volume;
	}

	public Coroutine FadeVolume(UnityEngine.Object caller, float toVolume, float duration) {
		
		//If this caller's fade is already going on, it is replaced; other callers' fades go on.
		fades[caller] = ++fadeCount;
		return StartCoroutine("_FadeVolume", new FadeData(caller, toVolume, duration));
	}

	IEnumerator _FadeVolume(FadeData fade) {
		// The coroutine runs to its first yield inside StartCoroutine, so this reads the id just
		// stored by FadeVolume.
		int id = fades[fade.caller];
		// Starts from the channel's combined volume, not from this caller's own modifier.
		float src = volume;
		Timer t = new Timer (fade.duration, true);
		while (t) {
			AddVolumeModifier(fade.caller, Mathf.Lerp(src, fade.volume, t.progress));
			yield return null;
			// A newer fade by the same caller stops this one without writing its final value.
			if (fades[fade.caller] != id)
				yield break;
		}
		AddVolumeModifier(fade.caller, fade.volume);
	}

	#region Volume Modifier
	public void AddVolumeModifier(UnityEngine.Object caller, float modifier) {
		if (volumeModifiers.ContainsKey(caller)) {
			volumeModifiers[caller] = modifier;
		} else {
			volumeModifiers.Add(caller, modifier);
		}
		AdjustChannelVolume();
	}

	public bool RemoveVolumeModifier(UnityEngine.Object caller) {
		if (volumeModifiers.Remove(caller)) {
			AdjustChannelVolume();
			return true;
		}
		return false;
	}

	void AdjustChannelVolume() {
		float newVolume;
		if (volumeModifiers.Count == 0) {
			newVolume = 1;
		} else {
			newVolume = float.PositiveInfinity;
			// Lowest wins: modifiers 0.8 and 0.3 give 0.3; removing the 0.3 one gives 0.8.
			foreach (var pair in volumeModifiers) {
				newVolume = Mathf.Min(pair.Value, newVolume);
			}
		}

		// Listeners hear only actual changes.
		if (volume != newVolume) {
			volume = newVolume;
			NotifyVolumeChange(volume);
		}
	}
	#endregion
	#region Notifier
	public bool SubscribeToVolumeChanges(Action<float> callback) {
		// Delegate equality matches the same method on the same target, so one player cannot
		// subscribe twice.
		bool added = !volumeListeners.Contains(callback);
		if (added) {
			volumeListeners.Add(callback);
		}
		return added;
	}

	public bool UnsubscribeToVolumeChanges(Action<float> callback) {
		return volumeListeners.Remove(callback);
	}

	public void NotifyVolumeChange(float newVolume) {
		// Walks backwards so RemoveAt, or a listener unsubscribing itself, cannot shift entries
		// not yet visited.
		for (int i = volumeListeners.Count-1; i >= 0; i--) {
			var listener = volumeListeners[i];
			if (listener == null) {
				volumeListeners.RemoveAt(i);
				continue;
			}
			
			listener(newVolume);
		}
	}
	#endregion
}
