/*
 * Connects the fullscreen, audio and optional pause buttons to the game settings and the pause
 * screen. Awake picks the audio button's textures from the current audio mode, and each audio
 * click picks them again, so the icon follows the muted state. The pause screen is found by tag on
 * first use and cached.
 */
using UnityEngine;

public class AVButtonsMenu : MonoBehaviour {
	public HUDButton fullscreenButton;
	public HUDButton audioButton;
	public HUDButton pauseButton;
	
	public Texture2D texture_audio_normal;
	public Texture2D texture_audio_hover;
	public Texture2D texture_audio_off;

	private PauseScreen _pauseScreen;
	
	PauseScreen pauseScreen {
		get { return _pauseScreen ?? (_pauseScreen = Hierarchy.GetComponentWithTag<PauseScreen>()); }
	}
	
	void Awake () {
		SetAudioButton();
	}
	
	void Start () {
		fullscreenButton.clickEvent.Subscribe(OnFullscreenClick);
		audioButton.clickEvent.Subscribe(OnAudioClick);

		// Only wire up the pause button if we have one.
		if ((bool)pauseButton) {
			pauseButton.clickEvent.Subscribe(OnPauseClick);
		}
	}
	
	void OnFullscreenClick () {
		GameSettings.ToggleFullScreen();
	}
	
	void OnAudioClick () {
		GameSettings.ToggleAudio();
		// Runs after the toggle so the textures match the new audio mode.
		SetAudioButton();
	}
	
	void SetAudioButton () {
		if (GameSettings.audioMode == AudioMode.Muted) {
			// When muted, normal and hover use the same texture, so hovering shows no change.
			audioButton.normalBackground = texture_audio_off;
			audioButton.hoverBackground = texture_audio_off;	
		} else {
			audioButton.normalBackground = texture_audio_normal;
			audioButton.hoverBackground = texture_audio_hover;
		}
		
		audioButton.ResetState();
	}

	void OnPauseClick () {
		pauseScreen.TogglePause();
	}
}
