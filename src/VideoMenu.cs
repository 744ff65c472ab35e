/*
 * Plays an intro video and moves to the next scene when it ends, errors or is skipped. Start waits
 * for level setup, then up to maxWaitBeforeSkip seconds before revealing the skip button, then
 * without limit for readiness. Both the skip click and the end of playback call GotoNextScreen,
 * and the navigating flag limits that to one fade and load.
 */
using UnityEngine;
using System.Collections;

public class VideoMenu : MonoBehaviour {

	private HUDLayers _hudLayers;
	protected HUDLayers hudLayers {
		get { return _hudLayers ?? (_hudLayers = Hierarchy.GetComponentWithTag<HUDLayers>("HUD")); }
	}
	
	public HUDTextButton skipButton;
	public HUDTexture videoFrame;
	public VideoObject video;
	
	public float maxWaitBeforeSkip = 2f;
	
	public string nextSceneName;
	
	private bool navigating;

	private void Awake() {
		FaderOnGUI.Maxxed();
		skipButton.clickEvent.Subscribe(GotoNextScreen);
		skipButton.allowSelect = false;
	}
	
	private IEnumerator Start() {
		Texture2D blank = Imaging.blankTexture;
		blank.SetPixel(1, 1, Color.black);
		blank.Apply();
		
		videoFrame.texture = blank;

		yield return LevelInitialization.WaitUntilReady();
		
		Timer t = new Timer(maxWaitBeforeSkip);
		// The timer only bounds how long the skip button stays hidden.
		while (!video.isReadyToPlay && !t.expired && !video.isError)
			yield return null;
		if (video.isError) {
			Application.LoadLevel(nextSceneName);
			yield break;
		}
		

		FaderOnGUI.FadeIn(1);
		skipButton.Fade(1, 1);
		
		skipButton.allowSelect = true;
		while (!video.isReadyToPlay && !video.isError)
			yield return null;
		
		//sometimes the video isn't playing even if isReadyToPlay says so
		yield return null;
		
		if (video.isError) {
			Application.LoadLevel(nextSceneName);
			yield break;
		}
		
		// After a skip, this loop ends once the movie stops, and the following GotoNextScreen call
		// returns early on the navigating flag.
		while (video.isPlaying)
			yield return null;
		
		GotoNextScreen();
	}
	
	private void GotoNextScreen() {
		if (navigating) return;
		video.Stop();
		StartCoroutine(NavigateToNextScreen());
	}
	
	private IEnumerator NavigateToNextScreen() {		
		navigating = true;
		yield return FaderOnGUI.FadeOut(1);
		Application.LoadLevel(nextSceneName);
	}
}
