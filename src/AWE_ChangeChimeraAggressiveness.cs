/*
 * When a monitored wave completes, writes this component's minimum and maximum attacker switch
 * intervals into the scene's ChimeraControl. That control is looked up by tag on first use and
 * then cached.
 */
using Prime31;
using UnityEngine;

public class AWE_ChangeChimeraAggressiveness : AttackWaveEvent
{	
	public	float					minAttackerSwitchInterval	= 15;
	public float					maxAttackerSwitchInterval	= 25;
		
	private ChimeraControl			_chimeraControl;
	
	private ChimeraControl chimeraControl
	{
		get
		{
			if (_chimeraControl == null)
			{
				_chimeraControl = Hierarchy.GetComponentWithTag<ChimeraControl>();
			}
			
			return _chimeraControl;
		}
	}
	
	public override void OnWaveStateChanged(AttackWave.AttackWaveState newState)
	{
		if (newState == AttackWave.AttackWaveState.Completed)
		{
			chimeraControl.maxAttackerSwitchInterval = maxAttackerSwitchInterval;
			chimeraControl.minAttackerSwitchInterval = minAttackerSwitchInterval;			
		}
	}
}
