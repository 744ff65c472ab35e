/*
 * Score text that stays hidden and flashes on each score event: it fades in over 0.1 s, holds one
 * second, then fades out.
 */
using UnityEngine;
using System.Collections;

public class ScoreText : HUDText {
	
	protected override void StartAfterInit ()
	{
		base.StartAfterInit();
		GameEvents.scoreEvent.Subscribe(OnScore);
		SetAlpha(0);
	}
	
	public void OnScore (ScoreInfo scoreInfo) {
		// Stopping first restarts the hold, so an earlier flash's fade-out cannot hide this one
		// early.
		StopCoroutine("ShowVal");
		StartCoroutine("ShowVal", scoreInfo);
	}
	
	IEnumerator ShowVal (ScoreInfo scoreInfo) {
		Fade(1,0.1f);
		
		yield return new WaitForSeconds(1f);
		
		Fade(0, 0.1f);
	}
	
	void OnDestroy () {
		GameEvents.scoreEvent.Unsubscribe(OnScore);
		Master2D.UnsubscribeFromResolutionUpdates(this);
	}
}
