/*
 * Registers this chimera's combatant with the ChimeraControl found by tag and unregisters it on
 * death. While no camera sees it, it is marked ready with the control; once one does, that mark is
 * removed.
 */
using System;
using UnityEngine;

public class Chimera : MonoBehaviour
{
	public Combatant combatant;
	public CharacterEvents characterEvents;
	public new Renderer renderer;

	private ChimeraControl _chimeraControl;
	private ChimeraControl chimeraControl
	{
		get
		{
			if( _chimeraControl == null )
			{
				_chimeraControl = Hierarchy.GetComponentWithTag<ChimeraControl>();
			}
			return _chimeraControl;
		}
	}

	private void Start()
	{
		chimeraControl.Register( combatant );
		characterEvents.deathEvent.Subscribe( Die );
	}

	private void OnBecameVisible()
	{
		chimeraControl.UnregisterAsReady( combatant );
	}

	private void OnBecameInvisible()
	{
		chimeraControl.RegisterAsReady( combatant );
	}

	public void Die( DamageInfo damageInfo )
	{
		chimeraControl.Unregister( combatant );
	}
}
