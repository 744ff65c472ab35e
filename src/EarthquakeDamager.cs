/*
 * Grows a trigger sphere out from the quake origin and hits each enemy combatant whose collider
 * its edge reaches, with a stun and an outward horizontal push. The radius grows every frame until
 * the expand timer is done or the max radius is reached, and then the collider is destroyed so
 * nothing else is hit. The caster must be set before anything enters the sphere, since its faction
 * decides who gets hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EarthQuakeDamager : MonoBehaviour
{
	// damage stuff
	private Combatant _caster;

	public Combatant caster
	{
		get
		{
			return _caster;
		}
		set
		{
			_caster = value;
		}
	}

	/// <summary>
	/// Rebuilt on every read, so each hit gets its own info with a 2.5 second stun and its own
	/// push.
	/// </summary>
	private DamageInfo damageInfo
	{
        get
        {
            DamageInfo info = new DamageInfo(
				DamageType.environmental, 
				damage,
				caster);
            info.stunTime = 2.5f;
            return info;
        }
	}

	private SphereCollider _col;
	private SphereCollider col
	{
		get
		{
			if (_col == null)
			{
				_col = GetComponent<SphereCollider>();
			}
			return _col;
		}
	}

	public float startRadius = 0.1f;

	public float expandSpeed = 10;
	
	public float expandDuration = 3;
	
	public float maxRadius = 20;

	
	public float pushbackSpeed = 15;
	
	public float pushbackDuration = 0.3f;
	
	public float damage = 10;

	public DamageType damageType = DamageType.environmental;

	private List<Collider> insiders = new List<Collider>();

	public void Start () 
	{
		StartCoroutine("Expand");
	}

	private IEnumerator Expand ()
	{
		Timer timer = new Timer(expandDuration);

		// With the defaults, 0.1 plus 10 per second reaches the cap of 20 after about 2 seconds,
		// before the 3 second timer runs out.
		while (timer && col.radius < maxRadius)
		{
			col.radius += expandSpeed * Time.deltaTime;
			yield return null;
		}

		Destroy(col);
	}

	void OnTriggerEnter(Collider other)
	{
		// Each collider is handled once, so a target that leaves and re-enters the growing ring is
		// not hit again.
		if(insiders.Contains(other))
		{
			return;
		}

		insiders.Add(other);

		Combatant target = Hierarchy.GetComponentInParents<Combatant>(other.transform);

		if (target != null && target.faction != caster.faction)
		{
			CombatDamageCollider c = target.GetComponentInChildren<CombatDamageCollider>();

			if (c != null)
			{
				
				DamageInfo di = damageInfo;

				Vector3 repulse = Math.FlattenY(c.transform.position - transform.position).normalized * pushbackSpeed;

				di.repulseForce = new RepulseForce ( pushbackDuration, repulse );

				c.GetHit( di );
			}
		}


	}

	void OnDrawGizmos()
	{
		if (col == null)
		{
			return;
		}

		GizmosUtils.DrawRingXZ(transform.position, col.radius, col.radius + 1f);
	}

	private struct NavEntityMover
	{
		public NavigationEntity mover;
		public Vector3 force;

        public NavEntityMover(NavigationEntity mover, Vector3 force)
        {
            this.mover = mover;
            this.force = force;
        }
	}
}
