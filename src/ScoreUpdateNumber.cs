/*
 * A number hidden until a score event arrives, then faded in showing that event's score, held one
 * second and faded out.
 */
using UnityEngine;
using System.Collections;

public class ScoreUpdateNumber : HUDNumber {
	
	protected override void StartAfterInit ()
	{
		base.StartAfterInit();
		
		GameEvents.scoreEvent.Subscribe(OnScore);
		SetAlpha(0);
	}
	
	public void OnScore (ScoreInfo scoreInfo) {
		// Stopping first restarts the one-second hold, so a new score replaces the shown one
		// without an early fade-out.
		StopCoroutine("ShowVal");
		StartCoroutine("ShowVal", scoreInfo);
	}
	
	IEnumerator ShowVal (ScoreInfo scoreInfo) {
		Fade(1,0.1f);
		
		UpdateNumber((int)scoreInfo.score);
		
		yield return new WaitForSeconds(1f);
		
		Fade(0, 0.1f);
	}
	
	void OnDestroy () {
		GameEvents.scoreEvent.Unsubscribe(OnScore);
	}
}
