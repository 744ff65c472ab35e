/*
 * Plays asset through the assigned audio player when triggered.
 */
using UnityEngine;

public class TriggeredPlayClip : TriggeredEvent {

	public AudioPlayer player;
	public AudioAsset asset;
	
	public override void Trigger() {
		player.PlayAsset(asset);
	}
}
