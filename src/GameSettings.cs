using UnityEngine;

public static class GameSettings
{
	public static AudioMode audioMode = AudioMode.Normal;

	public static void ToggleAudio()
	{
		audioMode = audioMode == AudioMode.Muted ? AudioMode.Normal : AudioMode.Muted;
		// Unmuting always restores volume 1, not any earlier level.
		AudioListener.volume = audioMode == AudioMode.Muted ? 0f : 1f;
	}

	public static void ToggleFullScreen()
	{
		Screen.fullScreen = !Screen.fullScreen;
	}
}
