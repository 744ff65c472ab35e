using UnityEngine;

/// <summary>
/// Base class for target displays. SetTarget is called only while enabled, and only when the shown
/// target actually differs.
/// </summary>
public abstract class PlayerTargetingDisplay : CharacterScript
{
	public bool startEnabled;
	public PlayerTargeting targeting;
	
	protected Combatant currentTarget
	{ get; private set; }
	
	void Awake()
	{
		// Subscribes before disabling itself, so events still arrive while disabled. The enabled
		// check filters them. targeting must be assigned.
		targeting.onTargetChanged.Subscribe(OnTargetChanged);
		
		if (!startEnabled)
		{
			this.enabled = false;
		}
	}
	
	void OnEnable()
	{
		//enabling; set to current target
		if (targeting.currentTarget != null)
		{
			_SetTarget(targeting.currentTarget);
		}
	}
	
	void OnDisable()
	{
		//disabling; set to null
		if (currentTarget != null)
		{
			//clear the result
			_SetTarget(null);
		}
	}
	
	void OnTargetChanged(Combatant newTarget)
	{
		//Note: We only care about the target changing if this component is enabled.
		if (this.enabled)
		{
			_SetTarget(newTarget);
		}
	}
	
	void _SetTarget(Combatant newTarget)
	{
		if (newTarget == currentTarget)
			return;
		
		SetTarget(newTarget);
		// Set after SetTarget, so subclasses can still read the previous target inside SetTarget.
		currentTarget = newTarget;
	}
	
	public abstract void SetTarget(Combatant newTarget);
	
}
