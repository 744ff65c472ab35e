/*
 * A triggered event that unblocks each listed navigation polygon blocker the first time it fires;
 * later triggers do nothing.
 */
using UnityEngine;

public class TriggerUnblockNavMeshPolygon : TriggeredEvent
{

	public BlockNavMeshPolygon[] blockNavMeshPolygons;

    private bool _triggered;

    public override void Trigger()
    {
        if (_triggered) return;
        _triggered = true;
        foreach (BlockNavMeshPolygon polyBlocker in blockNavMeshPolygons)
        {
            polyBlocker.Unblock();
        }
    }
}
