/*
 * Fades out all music, passing 5, on the first trigger entry only.
 */
using UnityEngine;

public class TriggeredAudioFadeOut : MonoBehaviour {

	bool triggered;
	
	public void OnTriggerEnter() {
		if(!triggered) {
			Music.instance.FadeOutAll(5);
			triggered = true;
		}
	}
}
