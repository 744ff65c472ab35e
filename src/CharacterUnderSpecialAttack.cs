/*
 * Logs to the console when a special attack starts or ends on this object. It holds combatant and
 * melee positioning references plus a CombatantRegistration looked up lazily by tag.
 */
using UnityEngine;

public class CharacterUnderSpecialAttack : MonoBehaviour
{
	public Combatant combatant;
	public AttackerMeleePositioning meleePositioning;

	private CombatantRegistration _registration;
	private CombatantRegistration registration
	{
		get
		{
			if( _registration == null )
			{
				_registration = Hierarchy.GetComponentWithTag<CombatantRegistration>();
			}
			return _registration;
		}
	}

	private void SpecialAttackStarted()
	{
		Debug.Log( gameObject.name + " is under special attack!" );
	}

	private void SpecialAttackEnded()
	{
		Debug.Log( gameObject.name + " is no longer under special attack!" );

	}
}
