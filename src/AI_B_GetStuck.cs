/*
 * Runs the stuck action when the agent rams a wall at or above a speed threshold, then keeps it
 * valid until a fixed-duration timer expires. Damage taken while active makes it invalid at once.
 * Activation zeroes the travel velocity and starts the action. Deactivation stops the action,
 * replaces the timer with a zero-length one and clears the hit flag.
 */
using UnityEngine;

public class AI_B_GetStuck : AI_Behaviour
{
	public CharacterEvents characterEvents;

	public VelocityMonitor velocityMonitor;
	public AI_I_WallCheck wallCheck;
	public AI_A_TravelByAcceleration travelling;
	Timer stuckTimer;
	public float speedThreshold = 1f;
	public float duration = 2f;
	public AI_A_GetStuck stuckAction;

	bool isHit;

	void Start()
	{
		characterEvents.damageEvent.Subscribe(OnDamage);
	}

	void OnDamage(DamageInfo damageInfo)
	{
		if (isActive)
		{
			isHit = true;
		}
	}

	public override bool IsValid()
	{
		if (isHit)
		{
			return false;
		}
		// && binds tighter than ||, so this reads: timer still running, or touching a wall while
		// moving at ramming speed.
		return !stuckTimer.expired // active after hitting target until timeout
			|| wallCheck.hitWall && CheckRammingSpeed(); // active when constantly ramming against wall
	}

	bool CheckRammingSpeed()
	{
		var velMagSqr = velocityMonitor.velocity.sqrMagnitude;
		// Compares squared values; a threshold of 1 needs a speed of at least 1.
		return velMagSqr >= speedThreshold * speedThreshold;
	}

	public override void  OnActivate()
	{
		base.OnActivate();
		stuckTimer = new Timer(duration);
		travelling.ResetVelocity();
		stuckAction.DoAction();
	}

	public override void OnDeactivate()
	{
		base.OnDeactivate();
		stuckAction.StopAction();
		stuckTimer = new Timer(0);
		isHit = false;
	}
}
