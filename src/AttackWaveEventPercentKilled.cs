/*
 * Turns a kill count into a damage budget. On activation it multiplies killsToComplete by the mean
 * health of the monitored waves' combatant prefabs. It then subtracts the effective damage of each
 * reported hit, optionally counting only hits from the player. When the budget reaches zero it
 * calls OnCompleted and then deactivates, which detaches it from the waves' damage events.
 */
using UnityEngine;

public abstract class AttackWaveEventPercentKilled : AttackWaveEvent
{
	public	int							killsToComplete		= 10;
	public	bool						onlyCountPlayerKills = true;
	
	protected float						_damageRequired;
	protected float						_damageRemaining;

	public float damageRequired
	{
		get { return _damageRequired; }
	}
 
	public float damageRemaining
	{
		get { return _damageRemaining; }
	}

	public float progress
	{
		// Runs from 1 at activation down to 0 or below at completion; it is the remaining
		// fraction, not the part done.
		get { return damageRemaining / damageRequired; }
	}

	WaveEventDebugger				_debugger;
	protected WaveEventDebugger debugger
	{
		get
		{
			if (_debugger == null)
				_debugger = Hierarchy.GetComponentWithTag<WaveEventDebugger>("Debugging");
			
			return _debugger;
		}
	}
	
	public override void OnActivate()
	{
		CalculateMeanDamage();
	}
	
	private void CalculateMeanDamage()
	{
		float meanDamage = 0;
		
		foreach(AttackWave wave in wavesToMonitor)
		{
			
			GameObject go = wave.combatantPrefab.gameObject;
			CharacterStatus cs = go.GetComponent<CharacterStatus>();
			float health = cs.health;
			
			meanDamage += health;
			
		}
		
		// With two waves whose prefabs have 50 and 100 health and killsToComplete 10, the mean is
		// 75 and the budget is 750.
		meanDamage /= wavesToMonitor.Count;
		
		_damageRemaining = killsToComplete * meanDamage;
		_damageRequired = _damageRemaining;	
	}
	
	public override void OnCombatantDamaged(DamageInfo damageInfo)
	{
		if (!activated)
		{
			if (this.DebugMe())
				Debug.Log("ACTIVE: " + activated + "\tCompleted: " + completed + "\tVictim: " + damageInfo.victim, damageInfo.victim.gameObject);	
			return;
		}
		
		if (onlyCountPlayerKills)
		{
			// Only hits whose damager has the PlayerCharacter tag count; hits with no damager are
			// ignored.
			if (damageInfo.damager != null && damageInfo.damager.tag == "PlayerCharacter")
				_damageRemaining -= damageInfo.effectiveDamage;
		}
		else
		{
			_damageRemaining -= damageInfo.effectiveDamage;
		}
		
		if (_damageRemaining <= 0)
		{
			OnCompleted();	
			Deactivate();
		}
	}
	
	public abstract void OnCompleted();
}
