/*
 * A level phase that activates its listed attack waves and wave events when it starts, and
 * completes those waves when the phase completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackPhase : LevelPhase 
{

    public List<AttackWave> wavesToStart = new List<AttackWave>();

    public List<AttackWaveEvent> waveEventsToStart = new List<AttackWaveEvent>();

    public override void Initialize()
    {
       
    }

    public override void OnCompleted()
    {
        foreach (AttackWave wave in wavesToStart)
        {
            wave.Complete();
        }
    }

    public override void OnActivate()
    {
        foreach (AttackWave wave in wavesToStart)
        {
            wave.Activate();
        }

        if (waveEventsToStart.Count == 0) return;

        foreach (AttackWaveEvent waveEvent in waveEventsToStart)
        {
            // A null entry pauses the editor through Debug.Break and is skipped, so the remaining
            // events still activate.
            if (waveEvent == null)
            {
                Debug.Break();
                continue;
            }
            waveEvent.Activate();
        }
    }
}
