/*
 * A toggle button tied to the audio setting: it starts toggled when audio is muted, and each click
 * flips both the button and the audio mode.
 */
using UnityEngine;

public class HUDSoundIcon : HUDToggleButton {
	protected override void Awake() {
		base.Awake();

		if (GameSettings.audioMode == AudioMode.Muted) {
			Toggle();
		}
	}
	
	protected override void OnClick() {
		base.OnClick();
		GameSettings.ToggleAudio();
	}
}
