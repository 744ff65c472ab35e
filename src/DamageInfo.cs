/*
 * Value types that carry one hit through the combat code: DamageInfo holds type, amount, result,
 * attacker, victim, stun time, knockback and impact data, and modifiers pass it along by returning
 * altered copies.
 */
using UnityEngine;

public struct RepulseForce
{
	public float repulseTime;
	public Vector3 repulseForce;
	
	public RepulseForce(float repulseTime, Vector3 repulseForce)
	{
		this.repulseTime = repulseTime;
		this.repulseForce = repulseForce;
	}
}

public struct CombatImpactInfo
{
	public Vector3 impactPoint;
	public Vector3 impactVector;
	
	public CombatImpactInfo(Vector3 impactPoint, Vector3 impactVector)
	{
		this.impactPoint = impactPoint;
		this.impactVector = impactVector;
	}
};

public struct DamageInfo
{
	public DamageType damageType;
	public DamageResult damageResult;
	public float damage;
	public float effectiveDamage;
	public Combatant damager;
	public Combatant victim;
	public float stunTime;
	public RepulseForce repulseForce;
	public CombatImpactInfo impactInfo;
	
	/// <summary>
	/// New hits start as Success with effectiveDamage equal to damage, stun time -1, and zero
	/// knockback and impact; CharacterImpactEffects reads a zero impact point as no impact.
	/// </summary>
	public DamageInfo(DamageType damageType, float damage, Combatant damager)
	{
		this.damageType = damageType;
		damageResult = DamageResult.Success;
		this.damage = damage;
		this.effectiveDamage = damage;
		this.damager = damager;
		this.victim = null;
		stunTime = -1f;
		repulseForce = new RepulseForce(0f, Vector3.zero);
		impactInfo = new CombatImpactInfo(Vector3.zero, Vector3.zero);
	}
	
	public bool blocked {
		get {
			return damageResult == DamageResult.Blocked;
		}
	}
	
	/// <summary>
	/// Dirty, dirty naive copy because DamageInfo is a struct :(
	/// </summary>
	/// <returns>
	/// The copy.
	/// </returns>
	public DamageInfo Copy()
	{
		// Builds through the constructor, then sets the six fields it doesn't take, so all nine
		// fields match the source.
		return new DamageInfo(damageType, damage, damager) {
			effectiveDamage = effectiveDamage,
			damageResult = damageResult,
			victim = victim,
			stunTime = stunTime,
			repulseForce = repulseForce,
			impactInfo = impactInfo
		};
	}
}
