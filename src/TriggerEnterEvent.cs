using UnityEngine;

/// <summary>
/// Fires its events on the first trigger entry after the wave event is activated, and never again.
/// </summary>
public class TriggerEnterEvent : AttackWaveEvent
{

    public TriggeredEvent[] eventsToTrigger;

    // Ensure that we only trigger once to prevent buggy actions
    private bool triggered = false;

    private void OnTriggerEnter(Collider other)
    {
        // Entries before activation are ignored and do not use up the single trigger.
        if (!activated || triggered) return;

        foreach(TriggeredEvent evt in eventsToTrigger)
        {
            evt.Trigger();
        }
        triggered = true;
    }

}
