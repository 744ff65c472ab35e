/*
 * Marks phaseToComplete as completed, but only while it is running; otherwise nothing changes.
 */
using UnityEngine;

public class TriggeredCompleteLevelPhase : TriggeredEvent {
	public LevelPhase phaseToComplete;
	
	public override void Trigger() {
		if(phaseToComplete.running) {
            phaseToComplete.completed = true;
		}
	}
}
