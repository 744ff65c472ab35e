/*
 * Waits playAfterSeconds after startup by polling a Timer each frame, then plays one randomly
 * chosen entry of sounds through audioPlayer.
 */
using UnityEngine;
using System.Collections;

public class PlaySoundOnStart : MonoBehaviour {

	public AudioPlayer audioPlayer;
	public AudioAsset[] sounds;
	public float playAfterSeconds;
	
	void Start() {
		StartCoroutine("WaitAndPlay");
	}
	
	IEnumerator WaitAndPlay() {
		Timer timer = new Timer(playAfterSeconds);
		
		while(timer) {
			yield return null;
		}
		
		AudioAsset asset = Arrays.PickRandom(sounds);
		audioPlayer.PlayAsset(asset);
	}
}
