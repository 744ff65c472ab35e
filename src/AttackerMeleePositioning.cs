/*
 * Manages the slots around a defender where melee attackers can stand and decides which attacker
 * may strike. On Start, AttackerMeleePositioning creates maxMeleeEnemies child slot objects along
 * an arc, hands free ones out at random and takes them back from their occupants. Separately,
 * attackers register while at range. LateUpdate starts a coroutine that hands the single strike
 * turn to a different registered attacker every attackerSwitchInterval, with a short gap where
 * nobody may strike. The component registers with the melee combat control on Start, then
 * unregisters and destroys itself on death.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One slot; a null occupant means free, and available=false keeps it out of handouts.
/// </summary>
public class AttackerMeleePosition : MonoBehaviour
{
	AttackerMeleePositioning _meleePositioning;
	public AttackerMeleePositioning meleePositioning { get { return _meleePositioning; } }

	public NavigationEntity ownerEntity; // the defending/attackTarget
	public NavigationEntity occupant; // the one attacking from this position

	Vector3 relativePosition; // relative to root transform!

	bool _available = true;
	public bool available
	{
		get { return _available; }
		set
		{
			// Marking a slot unavailable also clears its occupant; the setter calls nothing else.
			_available = value;
			if (!value)
			{
				occupant = null;
			}
		}
	}

	Transform _trans;
	Transform trans { get { if (_trans == null) _trans = transform; return _trans; } }

	Vector3 _position;
	public bool isFree { get { return occupant == null; } }
	public Vector3 position { get { return trans.position; } }

	/// <summary>
	/// The position is assigned before parenting, and Unity keeps world position on reparenting, so
	/// the slot stays where it was placed and then follows its parent's later moves and turns.
	/// </summary>
	public static AttackerMeleePosition CreatePosition(AttackerMeleePositioning attackerMeleePositioning, NavigationEntity ownerEntity, Vector3 position, Transform parent)
	{
		var go = new GameObject("" + ownerEntity.connectedGameObject.name + "_MeleePosition");
		var p = go.AddComponent<AttackerMeleePosition>();
		p.Initialize(attackerMeleePositioning, ownerEntity, position);
		go.transform.parent = parent;
		return p;
	}

	public void Initialize(AttackerMeleePositioning attackerMeleePositioning, NavigationEntity ownerEntity, Vector3 position)
	{
		this._meleePositioning = attackerMeleePositioning;
		this.ownerEntity = ownerEntity;
		this.trans.position = position;
	}

	public void DrawGizmos()
	{
		// Green for free and available, red for free but unavailable, blue for occupied whatever
		// the availability.
		var col = Color.green;
		if (isFree)
		{
			if (available)
			{
				col = Color.green;
			}
			if (!available)
			{
				col = Color.red;
			}
		}
		else
		{
			col = Color.blue;
		}

		Gizmos.color = col;
		Gizmos.DrawSphere(position, .3f);
	}
}

public class AttackerMeleePositioning : MonoBehaviour
{
	// The pointers - count: maxMeleeEnemies, some radial distribution
	Transform _trans;
	Transform trans { get { if (_trans == null) _trans = transform; return _trans; } }

	public int maxMeleeEnemies = 5;
	public float deploymentArc = 220;
	public float defaultAttackRange = 2.5f;
	public Vector3 actionForward = new Vector3(0f, 0f, 1f);

	List<AttackerMeleePosition> rangedPositions = new List<AttackerMeleePosition>();
	List<AttackerMeleePosition> freePositions = new List<AttackerMeleePosition>();

	ActionAxis _actionAxis;
	ActionAxis actionAxis { get { if (_actionAxis == null) _actionAxis = Hierarchy.GetComponentWithTag<ActionAxis>(); return _actionAxis; } }

	public NavigationEntity navigationEntity;

	/// <summary>
	/// Only the gizmo arc uses this; the slots in Start are always laid out along actionForward.
	/// </summary>
	Vector3 forward { get { return alignToActionAxis ? actionAxis.forward : actionForward; } }
	public Vector3 position { get { return navigationEntity.position; } }

	public CharacterEvents characterEvents;

	/// <summary>
	/// The same list as rangedPositions, not a copy.
	/// </summary>
	public List<AttackerMeleePosition> allPositions {  get { return rangedPositions; } }
	public CombatFaction faction;

	public bool alignToActionAxis;

	void Start()
	{
		// Set before the slots are created; LateUpdate keeps re-aiming this transform, so the
		// child slots turn with it.
		trans.forward = actionForward;

		// Ranged positions
		for (int i = 0; i < maxMeleeEnemies; i++)
		{
			// Slots are spaced evenly over deploymentArc, which needs at least two slots; with 5
			// slots and 220°, the angles are -110, -55, 0, 55 and 110, each placed
			// defaultAttackRange (2.5) out from the entity.
			var angle = -0.5f * deploymentArc + i * (deploymentArc / (maxMeleeEnemies - 1));
			var slotPosition = (Math.RotateVectorAroundPoint(actionForward.normalized, Vector3.up, Quaternion.Euler(0, angle, 0))) * defaultAttackRange;
			slotPosition += navigationEntity.position;
			var pointer = AttackerMeleePosition.CreatePosition(this, navigationEntity, slotPosition, transform);
			rangedPositions.Add(pointer);
			freePositions.Add(pointer);
		}

		// combat manager registration
		combatControl.RegisterMeleePositioning(this, faction);
		// Destroying the GameObject in Die also removes the child slot objects.
		characterEvents.deathEvent.Subscribe(Die);
	}

	public void Die(DamageInfo damageInfo)
	{
		combatControl.UnregisterMeleePositioning(this, faction);
		Hierarchy.SafeDestroy(gameObject);
	}

	/// <summary>
	/// Shorthand for iterating through all onRangedPositions and setting them all available or not.
	/// </summary>
	public void SetAllPositionsToState(bool available)
	{
		foreach (var pos in allPositions)
		{
			pos.available = available;
		}
	}

	/// <summary>
	/// Allows enemies with those onRangedPositions to ask for a position to attack around this entity.
	/// </summary>
	public AttackerMeleePosition RequestFreePosition(NavigationEntity requester)
	{
		// ugly and useless for the current method to be honest
		RecheckPositions();

		// The free list is rebuilt first so that slots made unavailable or vacated elsewhere are
		// honoured; null means no slot can be handed out.
		if (freePositions.Count == 0) return null;

		var pointer = freePositions.PickRandom();
		if (pointer == null)
		{
			return null;
		}

		// The claimed slot leaves the free list until its occupant calls GiveUpFreePosition.
		pointer.occupant = requester;
		freePositions.Remove(pointer);
		return pointer;
	}

	/// <summary>
	/// Recheck this, because they might fall into a invalid state. (e.g. occupant was destroyed...)
	/// </summary>
	void RecheckPositions()
	{
		// Rebuilt from scratch; a slot counts as free only when it is available and has no
		// occupant, and a destroyed occupant compares equal to null here.
		freePositions.Clear();
		foreach (var ptr in allPositions)
		{
			if (ptr.available && ptr.occupant == null)
			{
				freePositions.Add(ptr);
			}
		}
	}

	/// <summary>
	/// Gives up a position again. Should be called before asking ofr a new one to avoid memory leaks.
	/// </summary>
	public void GiveUpFreePosition(NavigationEntity requester, AttackerMeleePosition position)
	{
		// Only the current occupant can release a slot, so late calls after reassignment are
		// ignored.
		if (position.occupant != requester)
		{
			return;
		}

		// A slot belonging to another defender is forwarded to its own positioning component,
		// where the occupant check passes again and the release goes through.
		if (!allPositions.Contains(position))
		{
			Debug.LogError("AttackerMeleePosition " + position + " does not belong here! This means the requester (" + requester.connectedGameObject.name + ") has moved to a different attackTarget, without the script calling this function knowing about it. Unregistering at the correct place.");
			var posController = position.meleePositioning;
			posController.GiveUpFreePosition(requester, position);
			return;
		}

		// Availability is not checked here; the next RecheckPositions drops unavailable slots from
		// the free list again.
		freePositions.Add(position);
		position.occupant = null;
	}

	/// <summary>
	/// Only the attacker currently picked by LateUpdate or ManageAttackers gets true, and nobody
	/// does during the 0.2 s handover gap.
	/// </summary>
	public bool AttackAllowedFor(NavigationEntity requester)
	{
		if (currentAttacker == requester)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True for any registered attacker at range, whether or not it holds the strike turn.
	/// </summary>
	public bool IsAttacker(NavigationEntity requester)
	{
		if (enemiesAtRange.Contains(requester))
		{
			return true;
		}
		return false;
	}

	AI_MeleeCombatControl _combatControl;
	AI_MeleeCombatControl combatControl { get { if (_combatControl == null) _combatControl = Hierarchy.GetComponentWithTag<AI_MeleeCombatControl>(); return _combatControl; } }

	public float attackerSwitchInterval = 1f;

	NavigationEntity currentAttacker;

	/// <summary>
	/// Clears the current attacker as well, though a running ManageAttackers can still assign a new
	/// one at its next switch.
	/// </summary>
	public void SetAllUnavailable()
	{
		SetAllPositionsToState(false);
		currentAttacker = null;
	}

	public void SetAllAvailable()
	{
		SetAllPositionsToState(true);
	}

	List<NavigationEntity> enemiesAtRange = new List<NavigationEntity>();

	public void RegisterAtRange(NavigationEntity registrator)
	{
		if (!enemiesAtRange.Contains(registrator)) enemiesAtRange.Add(registrator);
	}

	public void UnregisterAtRange(NavigationEntity registrator)
	{
		if (enemiesAtRange.Contains(registrator)) enemiesAtRange.Remove(registrator);
	}

	/// <summary>
	/// True while ManageAttackers is running, so LateUpdate starts it only once per stretch of
	/// registered attackers.
	/// </summary>
	bool newEnemiesAtRange;

	void LateUpdate()
	{
		// The first registrant gets the turn at once; when the list empties, the turn is cleared
		// and the coroutine is stopped by the same name it was started with.
		if (!newEnemiesAtRange)
		{
			if (enemiesAtRange.Count > 0)
			{
				currentAttacker = enemiesAtRange[0];
				newEnemiesAtRange = true;
				StartCoroutine("ManageAttackers");
			}
		}
		if (enemiesAtRange.Count == 0)
		{
			currentAttacker = null;
			newEnemiesAtRange = false;
			StopCoroutine("ManageAttackers");
		}

		// Re-aimed every frame, which turns all child slots with the action axis when alignment is
		// on.
		trans.forward = alignToActionAxis ? actionAxis.forward : actionForward;
	}

	IEnumerator ManageAttackers()
	{
		while (true)
		{
			// With an interval of 1, attacker A holds the turn for about 1 s, nobody does for 0.2
			// s, then B takes it; with no other registrant, A keeps it.
			yield return new WaitForSeconds(attackerSwitchInterval);
			var newAttacker = GetFreeAttacker();
			if (newAttacker != null)
			{
				currentAttacker = null;
				yield return new WaitForSeconds(0.2f);
				currentAttacker = newAttacker;
			}
		}
	}

	NavigationEntity GetFreeAttacker()
	{
		var freeEntities = new List<NavigationEntity>();
		// Cleanup
		for (int i = enemiesAtRange.Count-1; i >= 0; i--)
		{
			// Walking backward lets RemoveAt drop destroyed entries without skipping the one
			// after.
			var enemy = enemiesAtRange[i];
			if (enemy == null)
			{
				enemiesAtRange.RemoveAt(i);
				continue;
			}

			//wait if thats the last attacker
			if (enemy == currentAttacker) { continue; }

			// Add to list
			freeEntities.Add(enemy);
		}

		// Null when only the current attacker is left, so it keeps its turn.
		if (freeEntities.Count == 0)
		{
			return null;
		}
		return freeEntities.PickRandom();
	}

	void OnDrawGizmos()
	{
		if (rangedPositions.Count == 0) return;

		// Draw encounter points
		foreach (var ptr in rangedPositions)
		{
			ptr.DrawGizmos();
		}

		var entity = navigationEntity;

		// Draw arc
		var gizmosCol = Color.white;
		Gizmos.color = new Color(gizmosCol.r, gizmosCol.g, gizmosCol.b, 0.5f);
		// Draws a fan: from the flattened entity position to the first arc point, along 10 points
		// spread over deploymentArc, then back to the entity position.
		var posA = entity.position.FlattenY();
		int steps = 10;
		for (int i = 0; i < steps; i++)
		{
			var angle = -0.5f * deploymentArc + i * (deploymentArc / (steps - 1));
			var posB = entity.position + (Math.RotateVectorAroundPoint(forward.normalized, Vector3.up, Quaternion.Euler(0, angle, 0))) * defaultAttackRange;
			Gizmos.DrawLine(posA, posB); // the pointer
			posA = posB;
			if (i == (steps - 1)) Gizmos.DrawLine(posA, entity.position);
		}
	}
}
