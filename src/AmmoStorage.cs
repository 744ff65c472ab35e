/*
 * Keeps one ammo set per AmmoType, built in Awake from the inspector list, and answers counts,
 * checks and changes by type. Each listed set also starts a coroutine that refills its type one
 * point at a time. Unlimited sets always report ammo as available and ignore deductions.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AmmoStorage : MonoBehaviour
{
	[Serializable]
	public class AmmoSet
	{
		public AmmoType type;
		public bool unlimited = true;
		public int maxAmmo = 30;
		public int startingAmmo = 10;
		internal int ammo;
		/// <summary>
		/// A negative value turns regeneration off; otherwise it is divided by maxAmmo to get the
		/// wait per point.
		/// </summary>
		public float regenerationTime = -1f;
	}

	public AmmoSet[] startingAmmo = new AmmoSet[0];
	Dictionary<AmmoType, AmmoSet> content = new Dictionary<AmmoType, AmmoSet>();

	protected void Awake()
	{
		AddToContent( startingAmmo );
	}

	public float GetAmmoPercentage( AmmoType ammoType )
	{
		if( !HasAmmo( ammoType ) )
		{
			return 0;
		}
		AmmoSet set = content[ammoType];
		return (float)set.ammo / set.maxAmmo;
	}

	private void AddToContent( IEnumerable<AmmoSet> sets )
	{
		foreach( AmmoSet set in startingAmmo )
		{
			// A repeated type adds its startingAmmo to the first stored set instead of replacing
			// it, but still starts a regeneration loop at its own rate.
			if( content.ContainsKey( set.type ) )
			{
				AddAmmo( set.type, set.startingAmmo );
			}
			else
			{
				set.ammo = set.startingAmmo;
				content.Add( set.type, set );
			}
			StartCoroutine( "Regenerate", set );
		}
	}

	IEnumerator Regenerate( AmmoSet ammoSet )
	{
		if( ammoSet.regenerationTime < 0 )
		{
			yield break;
		}
		// With regenerationTime 30 and maxAmmo 30, each point waits a Timer of 1; AddAmmo clamps
		// at maxAmmo, so the loop keeps running while a full set stays full.
		float regenPerPoint = ammoSet.regenerationTime / ammoSet.maxAmmo;

		while( true )
		{
			Timer timer = new Timer( regenPerPoint );
			while( timer )
			{
				yield return null;
			}
			AddAmmo( ammoSet.type, 1 );
		}
	}

	public bool AddAmmo( AmmoType type, int amount )
	{
		bool hasType = content.ContainsKey( type );
		if( hasType )
		{
			AmmoSet set = content[type];
			// Negative amounts are skipped for unlimited sets, and the result is clamped: 28 plus
			// 5 with maxAmmo 30 gives 30. The return value only says whether the type is stored.
			if( amount >= 0 || !set.unlimited )
			{
				set.ammo = Mathf.Clamp( set.ammo + amount, 0, set.maxAmmo );
			}
		}
		return hasType;
	}

	public int GetAmmo( AmmoType type )
	{
		if( content.ContainsKey( type ) )
		{
			return content[type].ammo;
		}
		return 0;
	}

	public int GetMax( AmmoType type )
	{
		if( content.ContainsKey( type ) )
		{
			return content[type].maxAmmo;
		}
		return 0;
	}

	public bool HasAmmo( AmmoType type )
	{
		return HasAmmo( type, 1 );
	}

	public bool HasAmmo( AmmoType type, int costPerAttack )
	{
		if( content.ContainsKey( type ) )
		{
			AmmoSet set = content[type];
			// Unlimited sets pass for any cost; types that are not stored never pass.
			return set.unlimited || set.ammo >= costPerAttack;
		}
		else
		{
			return false;
		}
	}
}
