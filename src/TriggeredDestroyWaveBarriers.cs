/*
 * On trigger, calls Destroy on each wave barrier in barriersToDestroy.
 */
using UnityEngine;

public class TriggeredDestroyWaveBarriers : TriggeredEvent {

	public WaveBarrier[] barriersToDestroy;
	
	public override void Trigger() {
		foreach(WaveBarrier barrier in barriersToDestroy) {
			barrier.Destroy();
		}
	}
}
