/*
 * After an optional delay, starts asset on the music system toward to over duration: CROSSFADE
 * cross-fades to it, while BLEND fades it in alone. A delay of zero or less skips the wait, so the
 * music starts during Trigger itself.
 */
using UnityEngine;
using System.Collections;

public class TriggeredPlayMusic : TriggeredEvent {
	public enum Mode {
		CROSSFADE,
		BLEND
	}
	public PlayMusic.Mode mode;
	public AudioAsset asset;
	public float delay = 0;
	public float to = 1;
	public float duration = 1;
	
	public override void Trigger() {
		StartCoroutine(DoPlayMusic());
	}
	
	IEnumerator DoPlayMusic() {
		if(delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		
		switch(mode) {
		case PlayMusic.Mode.CROSSFADE:
			Music.instance.CrossFadeMusic(asset, to, duration);
			break;
		case PlayMusic.Mode.BLEND:
			Music.instance.FadeAsset(asset,  to, duration);
			break;
		}
	}
}
