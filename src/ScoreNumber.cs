/*
 * Shows the running total score as a number, starting at 0 and updated on each score event; the
 * subscription is dropped on destroy.
 */
using UnityEngine;

public class ScoreNumber : HUDNumber {
	
	protected override void StartAfterInit ()
	{
		base.StartAfterInit();
		
		GameEvents.scoreEvent.Subscribe(OnScore);
		
		UpdateNumber(0);
	}
	
	public void OnScore (ScoreInfo scoreInfo) {
		UpdateNumber((int)scoreInfo.totalScore);
	}
	
	void OnDestroy () {
		GameEvents.scoreEvent.Unsubscribe(OnScore);
	}
}
