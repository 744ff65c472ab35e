/*
 * Calls Unblock on each listed BlockNavMeshPolygon when a monitored wave reports the Completed
 * state.
 */
using UnityEngine;

public class AWE_UnblockPolygonsOnPhaseComplete : AttackWaveEvent
{
	public	BlockNavMeshPolygon[]		polyBlockersToRemove;
	
	public override void OnWaveStateChanged(AttackWave.AttackWaveState newState)
	{
		if (newState == AttackWave.AttackWaveState.Completed)
		{
			foreach(BlockNavMeshPolygon b in polyBlockersToRemove)
			{
				b.Unblock();
			}
		}
	}	
	
}
