/*
 * Tracks health and life state. It applies damage from the character's damageEvent and announces
 * each applied hit globally. At zero health it marks the character dead, stops listening for
 * damage and raises the death events.
 */
using System;
using UnityEngine;

public class CharacterStatus : MonoBehaviour
{
	public CharacterEvents characterEvents;
	private CharacterGameStatus _gameStatus;
	public CharacterGameStatus gameStatus
	{
		get
		{
			return _gameStatus;
		}
		private set
		{
			_gameStatus = value;
		}
	}

	public float maxHealth = 100f;
	public float health = 100f;

	public bool immortal = false;
	public bool invulnerable = false;

	private void Start()
	{
		characterEvents.damageEvent.Subscribe( DoHarm );
		ChangeGameStatus( CharacterGameStatus.active );
	}

	private void ChangeGameStatus( CharacterGameStatus newStatus )
	{
		gameStatus = newStatus;
		characterEvents.OnStatusChanged( newStatus );
	}

	public void DoHarm( DamageInfo damageInfo )
	{
		if( gameStatus == CharacterGameStatus.dead )
		{
			return;
		}
		
		if( invulnerable )
		{
			return;
		}
		
		if( damageInfo.damageResult == DamageResult.Ignored )
		{
			return;
		}
		
		// Damage is capped at remaining health: 50 against 30 health applies 30 and leaves 0.
		float effectiveDamage = Mathf.Min( damageInfo.damage, health );
		damageInfo.effectiveDamage = effectiveDamage;
		health -= effectiveDamage;
		
		GameEvents.damageEvent.Invoke( damageInfo );
		
		// An immortal character stays at 0 health, and later hits apply 0 effective damage.
		if( health <= 0 && !immortal )
		{
			Die(damageInfo);
		}
	}

	private void Die( DamageInfo damageInfo )
	{
		// Set before the events fire, so death subscribers already see the character as dead.
		gameStatus = CharacterGameStatus.dead;
		characterEvents.damageEvent.Unsubscribe( DoHarm );
		
		characterEvents.deathEvent.Invoke( damageInfo );
		GameEvents.deathEvent.Invoke( damageInfo );
		characterEvents.OnStatusChanged( gameStatus );
	}

	public void AddHealth( float amount )
	{
		// Capped at maxHealth only; there is no lower bound and gameStatus is not changed.
		health = Mathf.Min( health + amount, maxHealth );
	}
}
