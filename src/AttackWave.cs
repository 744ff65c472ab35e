/*
 * Spawns and tracks one wave of combatants. Activate spawns the first batch and subscribes to the
 * global damage and death events. It also starts a per-frame monitor that drops destroyed
 * combatants and spawns extras whenever too few remain. Complete stops the monitor and removes
 * those subscriptions. Damage to and deaths of this wave's own combatants are re-raised on the
 * wave's events, and state changes go out on waveStateChangedEvent, which is how AttackWaveEvent
 * subclasses follow the wave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttackWave : MonoBehaviour
{
	public string				waveName					= "Wave_";
	public Combatant			combatantPrefab;
	public int					spawnAtStart 				= 6;
	public int					spawnExtrasWhenLessThan		= 3;
	public int					extrasToSpawn				= 3;
	
	public NewSpawnGroup		spawnFirstBatchFrom;
	public NewSpawnGroup		spawnExtrasFrom;	
	public bool					spawnOffScreen;	
	public FlockCreator			flock;
	
	/// <summary>
	/// Entries compare equal to null once their objects are destroyed; CheckCombatantStatus removes
	/// them.
	/// </summary>
	private List<Combatant>		_combatants					= new List<Combatant>();
	private AttackWaveState 	_waveState 					= AttackWaveState.Deactivated;
	
	public List<Combatant> combatants
	{
		get
		{
			return _combatants;
		}

		private set
		{
			_combatants = value;
		}
	}
	
	public EventInfo<DamageInfo>	combatantDeathEvent			= new EventInfo<DamageInfo>();
	public EventInfo<DamageInfo>	combatantDamageEvent		= new EventInfo<DamageInfo>();
	public EventInfo<AttackWaveState>	waveStateChangedEvent		= new EventInfo<AttackWaveState>();

	public AttackWaveState attackWaveState
	{
		get
		{
			return _waveState; 	
		}
	}

	public void Activate()
	{
		SpawnCombatants(spawnAtStart, spawnFirstBatchFrom, false);
		// Started by name so that Complete can stop it by name.
		StartCoroutine("MonitorCombatants");
		GameEvents.damageEvent.Subscribe(OnCombatantDamage);
		GameEvents.deathEvent.Subscribe(OnCombatantDeath);
		OnStateChanged(AttackWaveState.Activated);
	}
	
	public void Complete()
	{
		StopCoroutine("MonitorCombatants");
		GameEvents.damageEvent.Unsubscribe(OnCombatantDamage);
		GameEvents.deathEvent.Unsubscribe(OnCombatantDeath);
		OnStateChanged(AttackWaveState.Completed);
	}
	
	private void OnDestroy()
	{
		// Removes the global handlers if the wave is destroyed before Complete runs.
		GameEvents.damageEvent.Unsubscribe(OnCombatantDamage);
		GameEvents.deathEvent.Unsubscribe(OnCombatantDeath);
	}
	
	public enum AttackWaveState{
		Activated,
		Deactivated,
		Completed,
		Reset,
	}
	
	private void OnStateChanged(AttackWaveState newState)
	{
		// Repeating the current state raises no event, so listeners see each change once.
		if (_waveState == newState)
			return;
		
		
		_waveState = newState;
		waveStateChangedEvent.Invoke(_waveState);	
	}
	
	public void OnCombatantDamage(DamageInfo damageInfo)
	{
		Combatant victim = damageInfo.victim;
		// The global events cover every combatant; only this wave's own are forwarded.
		if (victim != null && combatants.Contains(victim))
		{
			combatantDamageEvent.Invoke(damageInfo);
		}
	}
	
	public void OnCombatantDeath(DamageInfo damageInfo)
	{
		Combatant victim = damageInfo.victim;
		if (victim != null && combatants.Contains(victim))
		{
			combatantDeathEvent.Invoke(damageInfo);
		}
	}
	
	private void SpawnCombatants(int numberToSpawn, NewSpawnGroup spawnFrom, bool spawnOffCamera)
	{
		for (int i = 0; i < numberToSpawn; i ++)
		{
			// The off-camera flag is false for the first batch and follows spawnOffScreen for
			// extras.
			SpawnPoint sp = spawnFrom.GetFreePosition(spawnOffCamera);
			GameObject go = (GameObject)GameObject.Instantiate(combatantPrefab.gameObject, sp.position, sp.rotation);
			// The Combatant may sit below the prefab root, so it is searched for in the instance's
			// children.
			Combatant combatant = go.GetComponentInChildren<Combatant>();
			combatants.Add(combatant);
			
			if (flock != null)
				flock.AddToFlock(go);
		}	
	}
	
	private IEnumerator MonitorCombatants()
	{
		while (true)
		{
			CheckCombatantStatus();
			// The loop refills for as long as it runs. With the defaults 6, 3 and 3, once four of
			// the six are gone the count is 2, three more spawn, and the count becomes 5.
			if (combatants.Count < spawnExtrasWhenLessThan)
				SpawnCombatants(extrasToSpawn, spawnExtrasFrom, spawnOffScreen);
			
			yield return null;
		}
	}
	
	private void CheckCombatantStatus()
	{
		// Walks backwards so that RemoveAt does not shift entries that are not yet checked.
		for (int i = _combatants.Count - 1; i >= 0; i --)
		{	
			Combatant combatant = combatants[i];
			
			if (combatant == null)
			{
				combatants.RemoveAt(i);
			}
		}
	}
}
