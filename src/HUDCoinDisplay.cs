/*
 * Shows collected and total coins from Scoring: once the translator is ready it sets the
 * translated subtext and the total once, then checks currentCoins every frame.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections;

public class HUDCoinDisplay : MonoBehaviour {
	public HUDText collectedCoinsField;
	public HUDText totalCoinsField;
	public HUDText subtextField;
	private Translator translator;
	
	IEnumerator Start() {
		translator = Localization.GetTranslator();
		yield return Localization.WaitForTranslator();

		string subtext = translator.Translate("hud_coins_collected");
		subtextField.SetText(subtext);
		totalCoinsField.SetText(Scoring.totalCoins.ToString());

		while(true) {
			SetCoinsTo(Scoring.currentCoins);
			yield return null;
		}
	}

	/// <summary>
	/// -1 makes the first SetCoinsTo call write the field unless the count itself is -1.
	/// </summary>
	private int displayedCoins = -1;

	void SetCoinsTo(int number) {
		if(displayedCoins != number) {
			collectedCoinsField.SetText(number.ToString());
			displayedCoins = number;
		}
	}
}
