using UnityEngine;

public class TriggeredDestroyWaveBarriers : TriggeredEvent {

	public WaveBarrier[] barriersToDestroy;
	
	public override void Trigger() {
		foreach(WaveBarrier wave in barriersToDestroy) {
			wave.Destroy();
		}
	}
}
