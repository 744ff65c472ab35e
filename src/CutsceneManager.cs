/*
 * Tracks the requesters that keep a cutscene open. StartCutScene is raised only when the first one
 * is added. EndCutScene is raised whenever a removal leaves the list empty, even if that requester
 * was never added.
 */
using UnityEngine;
using System.Collections.Generic;

public class CutsceneManager : MonoBehaviour
{
	private	List<MonoBehaviour>		triggers = new List<MonoBehaviour>();
	
	public	bool	inCutscene {
		get { return triggers.Count > 0; }
	}
	
	public	void	AddCutscene( MonoBehaviour requester )
	{
		if ( !triggers.Contains( requester ) ) {
			if ( !inCutscene )
				GameEvents.OnGameStateEvent(GameEventType.StartCutScene);
			
			triggers.Add( requester );
		}
	}
	
	public	void	RemoveCutscene( MonoBehaviour requester )
	{
		triggers.Remove( requester );
		
		if ( !inCutscene )
			GameEvents.OnGameStateEvent(GameEventType.EndCutScene);
	}
}
