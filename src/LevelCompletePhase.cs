/*
 * A level phase whose activation only raises the CompleteLevel game state event.
 */
using UnityEngine;

public class LevelCompletePhase : LevelPhase 
{

    public override void OnActivate()
    {
        GameEvents.OnGameStateEvent(GameEventType.CompleteLevel);
    }

}
