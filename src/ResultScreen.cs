/*
 * Results screen that waits for translations, shows collected coins over total, and fades in a
 * translated hint when not all coins were found. The play button stays unselectable until its own
 * fade ends. Clicking it unsubscribes the handler before fading out, so the next scene loads once.
 */
using UnityEngine;
using System.Collections;

public class ResultScreen : MonoBehaviour {

	private HUDLayers _hudLayers;
	protected HUDLayers hudLayers {
		get { return _hudLayers ?? (_hudLayers = Hierarchy.GetComponentWithTag<HUDLayers>("HUD")); }
	}
	
	public HUDTextButton playButton;
	public HUDText coinsCollectedDisplay;
	public HUDText subtitleText;
	public HUDText getAllCoinsText;
	private Translator translator;
	

	public string nextSceneName;
	
	
	private void Awake () {
		Fader.Maxxed();
	}
	
	private IEnumerator Start() {
		translator = Localization.GetTranslator();
		yield return Localization.WaitForTranslator();

		coinsCollectedDisplay.SetText(Scoring.cachedCoins.ToString()+"/"+Scoring.totalCoins.ToString());

		// The zero check also shows the hint when the total is zero.
		if ((Scoring.cachedCoins < Scoring.totalCoins) || (Scoring.cachedCoins == 0))
		{	getAllCoinsText.SetAlpha(0);
			getAllCoinsText.SetText( translator.Translate ("result_getallcoins") );
			getAllCoinsText.Fade(1,0.5f);
		}
		
		Fader.FadeIn(1);
		
		playButton.clickEvent.Subscribe(GotoNextScreen);
		
		playButton.allowSelect = false;
		yield return playButton.Fade(1, 0.5f);
		playButton.allowSelect = true;
	}
	
	private void GotoNextScreen() {
		playButton.clickEvent.Unsubscribe(GotoNextScreen);
		playButton.allowSelect = false;
		StartCoroutine(NavigateToNextScreen());
	}
	
	private IEnumerator NavigateToNextScreen() {
		Fader.Clear();
		yield return Fader.FadeOut(1);
		Application.LoadLevel(nextSceneName);
	}
}
