/*
 * Picks the player's target each frame among opposing combatants inside a flat distance band and a
 * forward cone, preferring the one most directly ahead with no obstacle in the line of sight. A
 * coroutine started at Start calls UpdateTarget every frame, and the currentTarget setter raises
 * onTargetChanged only when the target differs. Presets can swap the range and cone limits, and
 * gizmos draw the cone and candidates in the editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerTargeting : CharacterScript
{
	public float maxTargetRange = 5;
	/// <summary>
	/// Candidates need a dot with forward above this; -1 accepts every direction except straight
	/// behind.
	/// </summary>
	public float straightDotLimit = -1;
	public LayerMask obstacleLayers;
	public float minTargetRange;
	
	public EventInfo<Combatant> onTargetChanged = new EventInfo<Combatant>();
	
	TargetingPreset defaultPreset;
	Combatant _currentTarget;
	
	CombatantRegistration _combatantRegistration;
		
	/// <summary>
	/// Reused list, refilled by each GetEnemiesInRange call and read by the gizmos.
	/// </summary>
	public List<CombatantDotLink> enemiesInRange
	{ get; private set; }
	
	public Combatant currentTarget
	{
		get
		{
			return _currentTarget;
		}
		private set
		{
			if (_currentTarget != value)
			{
				_currentTarget = value;
				onTargetChanged.Invoke(value);
			}
		}
	}
	
	CombatantRegistration combatantRegistration
	{
		get
		{
			if (_combatantRegistration == null)
			{
				_combatantRegistration = Hierarchy.GetComponentWithTag<CombatantRegistration>();
			}
			
			return _combatantRegistration;
		}
	}
	
	void Awake()
	{
		enemiesInRange = new List<CombatantDotLink>();
		// Captures the inspector values so that a null preset in ApplyPreset restores them.
		defaultPreset = new TargetingPreset(minTargetRange, maxTargetRange, straightDotLimit);
	}
	
	void Start()
	{
		StartTargeting();
	}
	
	public void StartTargeting()
	{
		StartCoroutine("GetTarget");
	}
	
	public void StopTargeting()
	{
		StopCoroutine("GetTarget");
	}
	
	public void ApplyPreset(TargetingPreset preset)
	{
		if (preset == null)
		{
			preset = defaultPreset;
		}
		
		minTargetRange   = preset.minRange;
		maxTargetRange   = preset.maxRange;
		straightDotLimit = preset.straigthDotLimit;
	}
	
	IEnumerator GetTarget()
	{
		while (true)
		{
			UpdateTarget();
			
			yield return null;
		}
	}
	
	public void UpdateTarget()
	{
		Combatant newTarget = null;
		List<CombatantDotLink> enemiesInRange = GetEnemiesInRange(minTargetRange, maxTargetRange, straightDotLimit);
		
		if (enemiesInRange.Count > 0)
		{
			// Sorting by descending dot makes the first visible entry the one closest to straight
			// ahead.
			enemiesInRange.Sort(new System.Comparison<CombatantDotLink>(StraightestDotSorter));
			foreach(CombatantDotLink enemy in enemiesInRange)
			{
				if (CanSeeTarget(enemy.combatant))
				{
					newTarget = enemy.combatant;
					break;
				}
			}
		}
		
		// Assigned even when null, so losing every candidate clears the target and raises the
		// event.
		currentTarget = newTarget;
	}
	
	List<CombatantDotLink> GetEnemiesInRange(float minRange, float maxRange, float dotLimit)
	{
		enemiesInRange.Clear();
		
		IEnumerable<Combatant> enemies = combatantRegistration.GetOpposingForce(character.combatant.faction);
			
		// Squared limits avoid square roots: min 1 and max 5 give 1 and 25, so an enemy 3 across
		// and 4 ahead (squared 25) is kept, and one at distance 6 (36) is dropped.
		float sqrMin = minRange*minRange;
		float sqrMax = maxRange*maxRange;
		
		foreach(Combatant enemy in enemies)
		{
			if (enemy == null)
				continue;
			
			// Height is flattened out, so an enemy directly above or below still counts by its
			// horizontal distance alone.
			Vector3 cToP = Math.FlattenY( enemy.cachedTransform.position - trans.position );
			float sqrMagn = cToP.sqrMagnitude;
			
			if (sqrMagn < sqrMin || sqrMagn > sqrMax)
				continue;
			
			Vector3 dir = cToP.normalized;
			// With a level forward, an enemy 45 degrees off to one side gives about 0.71.
			float dot = Vector3.Dot(dir, trans.forward);
			if (dot > dotLimit)
			{
				enemiesInRange.Add( new CombatantDotLink(enemy, dot) );
			}
		}
		
		return enemiesInRange;
	}
	
	static int StraightestDotSorter(CombatantDotLink a, CombatantDotLink b)
	{
		// Comparing b to a puts higher dots first.
		return b.dotToPlayer.CompareTo(a.dotToPlayer);
	}
	
	bool CanSeeTarget(Combatant c)
	{
		RaycastHit hit;
		Vector3 dir = c.cachedTransform.position - trans.position;
		// Any hit on obstacleLayers between the player and the target counts as blocked.
		return !Physics.Raycast(trans.position, dir, out hit, dir.magnitude, obstacleLayers);
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		DrawRangeGizmo(minTargetRange, maxTargetRange, straightDotLimit);
		
		if (enemiesInRange != null)
		{
			Gizmos.color = Color.grey;
			foreach(CombatantDotLink e in enemiesInRange)
				if (e.combatant != null)
					GizmosUtils.DrawRingXZ(e.combatant.cachedTransform.position, .7f, .9f);
		}
		
		if (currentTarget != null)
		{
			Gizmos.color = Color.black;
			GizmosUtils.DrawRingXZ(currentTarget.cachedTransform.position, 0.7f, 0.9f);
		}
	}
	
	public void DrawRangeGizmo(float minRange, float maxRange, float dot)
	{
		Vector3 forward = Math.FlattenY(trans.forward).normalized;
		dot = Mathf.Clamp(dot, -1, 1);
		// A dot limit of 0.5 gives a 60 degree half-angle, drawn as lines at plus and minus 60;
		// the arcs receive that angle divided by 180, about 0.33.
		float angleLimit = Mathf.Acos(dot) * Mathf.Rad2Deg;
		float angle = angleLimit/180f;
		
		DrawLimit(minRange, maxRange, angleLimit);
		DrawLimit(minRange, maxRange, -angleLimit);
		
		GizmosUtils.DrawArcXZ(trans.position, forward * minRange, angle);
		GizmosUtils.DrawArcXZ(trans.position, forward * maxRange, angle);
	}
	
	void DrawLimit(float minRange, float maxRange, float angle)
	{
		Quaternion rot = Quaternion.Euler(0, angle, 0);
		Vector3 dir = Math.FlattenY(trans.forward).normalized;
		
		Vector3 from = trans.position + rot * dir * minRange;
		Vector3 to = trans.position + rot * dir * maxRange;
		
		Gizmos.DrawLine(from, to);
	}
}
