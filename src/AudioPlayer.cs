/*
 * Plays AudioAsset clips through this GameObject's AudioSource, at a volume equal to channel
 * volume × asset volume × player volume. PlayAsset copies the asset's settings onto the source. It
 * also moves the player's volume subscription from the old asset's channel to the new one, so
 * Channel changes reach OnChannelVolumeChanged; OnDestroy drops that subscription. Static Blast
 * spawns a throwaway player at a position, and that player destroys itself when playback ends.
 * CanPlayAt can refuse sounds that are too far from the player character or main camera.
 */
using System;
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour {

	/// <summary>
	/// Bundles target and duration because a coroutine started by name takes a single argument.
	/// </summary>
	struct FadeInfo {
		public FadeInfo(float targetValue, float duration) {
			this.targetValue = targetValue;
			this.duration = duration;
		}
		internal float targetValue;
		internal float duration;
	}

	const float MAX_AUDIO_DISTANCE = 20;

	AudioAsset currentAsset;

	AudioSource _source;
	
	public AudioSource source {
		get {
			if (_source == null){
				_source = gameObject.GetComponent<AudioSource>();
				if (_source == null) {
					_source = gameObject.AddComponent<AudioSource>();
				}
			}
			return _source;
		}
	}

	static Transform _referenceTrans;

	/// <summary>
	/// The character transform, or the camera transform if character is not present.
	/// </summary>
	static Transform referenceTrans {
		get {
			// Cached in a static, so all players share it; the lookup reruns once the cached
			// transform is null or destroyed.
			if (_referenceTrans == null) {
				GameObject character = GameObject.FindWithTag ("PlayerCharacter");
				if (character != null) {
					_referenceTrans = character.transform;
				} else {
					_referenceTrans = Camera.main.transform;
				}
			}
			return _referenceTrans;
		}
	}

	Transform _trans;
	Transform trans {
		get {
			if (_trans == null) {
				_trans = this.transform;
			}
			return _trans;
		}
	}

	float desiredVolume = 1;

	public float playerVolume {
		get { return desiredVolume; }
	}

	public bool isPlaying {
		get { return source.isPlaying; }
	}

	#region Channels

	void OnChannelVolumeChanged(float channelVolume) {
		// Same product as PlayAsset uses: e.g. channel 0.5, player 0.8 and asset 1 give 0.4.
		source.volume = channelVolume * desiredVolume * currentAsset.desiredVolume;
	}

	void CheckChannels(AudioAsset oldAsset, AudioAsset newAsset) {
		// Resubscribes only when the channel differs, so swapping between assets on one channel
		// keeps the single existing subscription.
		if (ChannelChanged(oldAsset, newAsset)) {
			if (oldAsset != null) {
				oldAsset.channel.UnsubscribeToVolumeChanges(OnChannelVolumeChanged);
			}
			if (newAsset != null) {
				newAsset.channel.SubscribeToVolumeChanges(OnChannelVolumeChanged);
			}
		}
	}

	bool ChannelChanged(AudioAsset a, AudioAsset b) {
		if (a == b)
			return false;

		if (a == null || b == null)
			return true;

		return a.channel != b.channel;
	}

	#endregion

	public void PlayAsset(AudioAsset asset) {
		// Reuses the current player volume, so a level set by SetVolume or a fade carries over to
		// the new sound.
		PlayAsset(asset, playerVolume);
	}

	public void PlayAsset(AudioAsset asset, float volumeMultiplier) {
		PlayAsset(asset, volumeMultiplier, 1);
	}

	public void PlayAsset(AudioAsset asset, float volumeMultiplier, float pitchMultiplier) {
		
		// An out-of-range sound returns early, leaving the previous asset and subscription
		// untouched.
		if (!CanPlayAt(asset, trans.position))
			return;

		// Must run before currentAsset is replaced, since it needs the old asset to unsubscribe.
		CheckChannels(currentAsset, asset);
		currentAsset = asset;
		desiredVolume = volumeMultiplier;

		source.clip = currentAsset.clip;
		source.volume = currentAsset.channel.GetVolume() * currentAsset.desiredVolume * desiredVolume;
		source.pitch = currentAsset.pitch * pitchMultiplier;
		source.dopplerLevel = currentAsset.dopplerLevel;
		source.priority = currentAsset.priority;
		source.spread = currentAsset.spread;
		source.minDistance = currentAsset.minDistance;
		source.maxDistance = currentAsset.maxDistance;
		if (source.rolloffMode != AudioRolloffMode.Custom) {
			source.rolloffMode = currentAsset.rolloffMode;
		}
		source.Play();
	}

	public void Pause() {
		source.Pause();
	}

	public void Stop() {
		source.Stop();
	}

	public void WaitAndDestroy() {
		StartCoroutine("_WaitAndDestroy");
	}

	IEnumerator _WaitAndDestroy() {
		// Ends once the source stops or its clip no longer matches currentAsset's clip, then
		// destroys the whole GameObject.
		while (isPlaying && source.clip == currentAsset.clip) {
			yield return null;
		}
		Destroy(gameObject);
	}

	protected void OnDestroy() {
		if (currentAsset != null) {
			currentAsset.channel.UnsubscribeToVolumeChanges (OnChannelVolumeChanged);
		}
	}

	// Static

	public static AudioPlayer Blast(AudioAsset asset, Vector3 position) {
		return Blast(asset, position, 1);
	}

	public static AudioPlayer Blast(AudioAsset asset, Vector3 position, float volumeMultiplier) {
		return Blast(asset, position, volumeMultiplier, 1);
	}

	public static AudioPlayer Blast(AudioAsset asset, Vector3 position, float volumeMultiplier, float pitchMultiplier) {
		
		if (!CanPlayAt(asset, position))
			return null;
		
		GameObject soundBlast = new GameObject("SoundBlast");
		soundBlast.transform.position = position;
		AudioPlayer player = soundBlast.AddComponent<AudioPlayer>();
		player.PlayAsset (asset, volumeMultiplier, pitchMultiplier);
		player.WaitAndDestroy ();
		return player;
	}

	#region Volume

	public Coroutine FadeVolume(float to, float duration) {
		//If there's a fade already going on.
		StopCoroutine("_FadeVolume");
		return StartCoroutine("_FadeVolume", new FadeInfo(to, duration));
	}

	IEnumerator _FadeVolume(FadeInfo info) {
		// Starts from the current player volume; e.g. from 1 towards 0 at progress 0.25 gives
		// 0.75.
		float start = desiredVolume;
		Timer t = new Timer (info.duration, true);
		while (t) {
			SetVolume(Mathf.Lerp(start, info.targetValue, t.progress));
			yield return null;
		}
		SetVolume(info.targetValue);
	}

	public void SetVolume(float volume) {
		desiredVolume = volume;
		// Before any asset has played only the value is stored; the one-argument PlayAsset later
		// picks it up.
		if (currentAsset != null)
			source.volume = currentAsset.channel.GetVolume() * currentAsset.desiredVolume * desiredVolume;
	}

	#endregion

	#region Audio Fix
	static bool CanPlayAt(AudioAsset asset, Vector3 pos) {
		if (!HackSettings.applyAudioFix)
			return true;

		if (!Support.unityVersion.Equals(3, 5))
			return true;

		if (asset.channelIdentifier == Channel.Identifier.INTERFACE)
			return true;
		
		float sqrDist = (pos - referenceTrans.position).sqrMagnitude;
		// Compares squared distances to avoid a square root: 20 squared is 400, so a sound 25
		// units away (625) is refused.
		return sqrDist < MAX_AUDIO_DISTANCE*MAX_AUDIO_DISTANCE;
	}
	#endregion
}
