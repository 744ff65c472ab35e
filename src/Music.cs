using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays music assets on looping AudioPlayers, one per asset, and fades their volumes. Lives on
/// its own object that survives scene loads.
/// </summary>
public class Music : MonoBehaviour {
	static Music _instance;
	public static Music instance {
		get {
			if(_instance == null) {
				GameObject go = new GameObject("Music");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<Music>();
			}
			return _instance;
		}
	}

	Dictionary<AudioAsset, AudioPlayer> players = new Dictionary<AudioAsset, AudioPlayer>();

	void Awake() {
		_instance = this;
	}

	AudioPlayer GetPlayer(AudioAsset asset) {
		AudioPlayer player;
		if(!players.TryGetValue(asset, out player)) {
			GameObject go = new GameObject(asset.name);
			go.transform.parent = transform;
			player = go.AddComponent<AudioPlayer>();
			player.source.loop = true;
			players.Add(asset, player);
		}
		return player;
	}

	/// <summary>
	/// Fades the asset to the volume "to", starting it silent if it is not playing.
	/// </summary>
	public void FadeAsset(AudioAsset asset, float to, float duration) {
		AudioPlayer player = GetPlayer(asset);
		if(!player.isPlaying)
			player.PlayAsset(asset, 0f);
		player.FadeVolume(to, duration);
	}

	/// <summary>
	/// Fades every other music out while the asset fades in.
	/// </summary>
	public void CrossFadeMusic(AudioAsset asset, float to, float duration) {
		foreach(var pair in players) {
			if(pair.Key != asset)
				pair.Value.FadeVolume(0f, duration);
		}
		FadeAsset(asset, to, duration);
	}

	public void FadeOutAll(float duration) {
		foreach(AudioPlayer player in players.Values)
			player.FadeVolume(0f, duration);
	}
}
