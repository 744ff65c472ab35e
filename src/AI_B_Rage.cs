/*
 * Runs the rage behaviour. It becomes valid when the rage meter fills and starts the rage action,
 * then faces the attack target while the taunt plays. After that it drives forward until a timer
 * of duration seconds runs out; the timer is restarted when the taunt ends.
 */
using UnityEngine;
using System;

public class AI_B_Rage : AI_Behaviour
{
	public RageMeter			rageMeter;
	
	public AI_I_Targets 		targeting;
	public AI_I_WallCheck		wallCheck;
	
	public AI_A_Rage			rage;
	public AI_A_Travel			mover;
	public AI_A_FocusOn			focus;
	
	public float				duration = 4;
	private Timer				rageTimer;
	private bool				wasTaunting;
	 	
	public override bool IsValid()
	{
		// Behave empties the meter every frame, so after the first frame only the timer keeps this
		// behaviour valid.
		return rageMeter.full || !rageTimer.expired;
	}
	
	public override void OnActivate()
	{
		base.OnActivate();
		
        rage.StartRage();
		wasTaunting = true;
		
		rageTimer = new Timer(duration);
 	}	
	
	public override void OnDeactivate()
	{
		base.OnDeactivate();

		rage.StopRage();
		wasTaunting = false;
		
		rageTimer = new Timer(0);
	}
		
	public override void Behave()
	{
		base.Behave();
						
		rageMeter.Reset();
		
		// Focus on target during rage-taunt
		if (rage.isTaunting)
			focus.LookAt(targeting[TargetType.ATTACK_TARGET].position);
		
		// Move in rage until expired
		else
		{
			// Restart timer if rage has just finished
			if (wasTaunting)
			{
				// With duration 4, the forward charge lasts 4 seconds counted from the end of the
				// taunt, not from activation.
				rageTimer = new Timer(duration);
				wasTaunting = false;
			}
			
			Vector3 dir = Math.FlattenY(mover.rootTransform.forward);
			mover.MoveAlong(dir);
		}
	}
}
