/*
 * Runs the main menu. On the first visit, the first button reveals a progress bar and fades in the
 * controls layer, and the play button becomes selectable only once the bar is full. On later
 * visits, Start skips that button and runs a fixed-length bar at once. Clicking play fades out,
 * resets scoring, monsters, the minotaur phase and metrics, and loads the next scene.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {
	/// <summary>
	/// This is static, so it keeps its value across scene loads for the session; once cleared,
	/// every later visit takes the short path in Start and DoProgressBar.
	/// </summary>
	static bool firstRun = true;
	
	
	protected HUDLayers hudLayers {
		get { return _hudLayers ?? (_hudLayers = Hierarchy.GetComponentWithTag<HUDLayers>("HUD"));}
	}
	
	private HUDLayers _hudLayers;
	public HUDTextButton uselessButton;
	public HUDTextButton playButton;
	public HUDBar progressBar;
	public HUDText loadingText;
	public HUDText subtitleText;
	
	public string nextSceneName;
	public string gameSceneName;
	
	public float editorTimerDuration = 5;
	public float defaultProgressBarDuration = 2;
	
	void Awake () {
		Fader.Maxxed();
		uselessButton.clickEvent.Subscribe(ShowProgress);
		playButton.clickEvent.Subscribe(GotoNextScreen);
		// Play stays unselectable until DoProgressBar fades it in.
		playButton.allowSelect = false;
		
		// A zero alpha modifier hides the controls layer until FadeInControls raises it.
		hudLayers.AddAlphaModifier(this, "controls", 0);
		
		progressBar.SetAlpha(0);
		loadingText.SetAlpha(0);
	}
	
	IEnumerator Start () {
		yield return LevelInitialization.WaitUntilReady();

		Fader.FadeIn(1f);
		// If this is not the first launch, run it directly. No fancy loading and stuff.
		if (!firstRun) {
			uselessButton.clickEvent.Unsubscribe(GotoNextScreen);
			// The first button is hidden and disabled, and the same steps as ShowProgress run
			// directly.
			uselessButton.allowSelect = false;
			uselessButton.SetAlpha(0);
			progressBar.Fade(1, 0.5f);
			loadingText.Fade(1, 0.5f);
			StartCoroutine("DoProgressBar");
			StartCoroutine("FadeInControls");
		}
	}
	
	IEnumerator DoProgressBar () {
		if (!firstRun) {
			var t = new Timer(defaultProgressBarDuration);
			while (t) {
				progressBar.UpdateProgress(t.progress);
				yield return null;
			}
		} else if (Application.CanStreamedLevelBeLoaded(gameSceneName) || Application.isEditor) {
			// Just fake it in an editor
			float startProgress = 0.6f;
			// In the editor, or once the game scene can already load, progress is faked from a 60%
			// start.
			progressBar.UpdateProgress(startProgress);
			var t = new Timer(defaultProgressBarDuration);
			while (t) {
				// This fills the remaining 40% over the timer: at timer progress 0.5 the bar shows
				// 0.6 + 0.5 × 0.4 = 0.8.
				float prog = startProgress+t.progress*(1-startProgress);
				progressBar.UpdateProgress(prog);
				yield return null;
			}
		} else {
			// While the game scene is still streaming, the bar shows the real stream progress each
			// frame.
			while (!Application.CanStreamedLevelBeLoaded(gameSceneName)) {
				progressBar.UpdateProgress(Application.GetStreamProgressForLevel(gameSceneName));
				yield return null;
			}
		}
		
		// Forces the bar to full, since each loop can end below 1.
		progressBar.UpdateProgress(1);
		
		progressBar.Fade(0,0.5f);
		loadingText.Fade(0,0.5f);
		
		// Play is made selectable only after its fade-in finishes.
		yield return playButton.Fade(1, 0.5f);
		
		playButton.allowSelect = true;
	}
	
	void ShowProgress () {
		uselessButton.clickEvent.Unsubscribe(GotoNextScreen);
		uselessButton.allowSelect = false;
		
		uselessButton.Fade(0, 0.5f);
		progressBar.Fade(1, 0.5f);
		loadingText.Fade(1, 0.5f);
		
		StartCoroutine("DoProgressBar");
		StartCoroutine("FadeInControls");
	}
	
	IEnumerator FadeInControls () {
		var timer = new Timer(1, true);
		while (timer) {
			// The modifier is re-added under the same owner and layer each frame with the timer's
			// progress, ramping the controls in over one second.
			hudLayers.AddAlphaModifier(this, "controls", timer.progress);
			yield return null;
		}
		hudLayers.RemoveAlphaModifier(this, "controls");
	}
	
	void GotoNextScreen () {
		StartCoroutine(NavigateToNextScreen());
	}
	
	IEnumerator NavigateToNextScreen () {
		Fader.Clear();
		yield return Fader.FadeOut(1);
		
		// This is set only after the fade-out, so every later return to this menu takes the short
		// path.
		firstRun = false;

		Scoring.Reset();

		// Reset monsters
		RespawnManager.Reset();
		MinotaurPhase.Reset();

		Metrics.Reset();

		Application.LoadLevel(nextSceneName);
	}
}
