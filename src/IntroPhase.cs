/*
 * On activation, triggers the start events and plays a camera pan between the StartCutScene and
 * EndCutScene game events. Once the pan reports ready, it triggers the completion events and marks
 * the phase completed.
 */
using UnityEngine;
using System.Collections;

public class IntroPhase : LevelPhase
{
    public CameraPanSequence panSequence;
    public TriggeredEvent[] eventsOnActivate;
    public TriggeredEvent[] eventsOnComplete;

    public override void OnActivate()
    {
        StartCoroutine("StartPlay");
        foreach (TriggeredEvent evt in eventsOnActivate)
        {
            evt.Trigger();
        }
    }

    IEnumerator StartPlay()
    {
        panSequence.Play();
        GameEvents.OnGameStateEvent(GameEventType.StartCutScene);
        yield return panSequence.WaitUntilReady();
        foreach (TriggeredEvent te in eventsOnComplete)
        {
            te.Trigger();
        }
        GameEvents.OnGameStateEvent(GameEventType.EndCutScene);
        // Setting completed runs the base Complete logic, which stops this phase and unlocks and
        // deactivates the linked phases.
        completed = true;

    }
}
