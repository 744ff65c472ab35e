/*
 * Base for reactions to attack waves. Activate subscribes the three virtual handlers to each
 * monitored wave's events, marks the event activated and calls the OnActivate hook. Deactivate
 * removes the damage and death handlers, marks the event completed and calls OnDeactivate.
 * Subclasses override only the handlers and hooks they need.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AttackWaveEvent : MonoBehaviour
{
	public	List<AttackWave>		wavesToMonitor	= new List<AttackWave>();
	
	private bool _activated;
	private bool _completed;
 
	public bool activated
	{
		get { return _activated; }
		protected set { _activated = value; }
	}
 
	public bool completed
	{
		get { return _completed; }
		protected set { _completed = value; }
	}
	
	public void Activate()
	{	
		foreach (AttackWave wave in wavesToMonitor)
		{
			wave.combatantDeathEvent.Subscribe(OnCombatantDeath);
			wave.combatantDamageEvent.Subscribe(OnCombatantDamaged);
			wave.waveStateChangedEvent.Subscribe(OnWaveStateChanged);
		}
		
		activated = true;
		
		OnActivate();
	}
	
	public virtual void OnActivate()
	{
		return;
	}
	
	public void Deactivate()
	{

		foreach (AttackWave wave in wavesToMonitor)
		{
			wave.combatantDamageEvent.Unsubscribe(OnCombatantDamaged);
			wave.combatantDeathEvent.Unsubscribe(OnCombatantDeath);
		}
		
		completed = true;
		
		OnDeactivate();
	}

	public virtual void OnDeactivate()
	{
		return;
	}
	
	public virtual void OnCombatantDeath(DamageInfo damageInfo)
	{
	}
	
	public virtual void OnCombatantDamaged(DamageInfo damageInfo)
	{
	}
	
	public virtual void OnWaveStateChanged(AttackWave.AttackWaveState newState)
	{
	}
}
