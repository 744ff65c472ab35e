/*
 * On trigger, activates phaseToStart and passes this component as the activator.
 */
using UnityEngine;

public class TriggerStartLevelPhase : TriggeredEvent {
	public LevelPhase phaseToStart;

    public override void Trigger() {
        phaseToStart.ActivatePhase(this);
    }
}
