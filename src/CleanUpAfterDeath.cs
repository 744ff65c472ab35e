/*
 * Removes a character after death in one of two ways. Without a ragdoll prefab, it waits, fades
 * every renderer and destroys the object. With one, it swaps in a ragdoll, pushes it by the hit
 * and destroys the object at once. CleanUp destroys it immediately.
 */
using System;
using System.Collections;
using UnityEngine;

public class CleanUpAfterDeath : MonoBehaviour
{
	public CharacterEvents characterEvents;
	public GameObject ragdoll;
	public new Renderer renderer;
	public LightningConductor lightningConductor;
	public float cleanupTime = 5.0f;
	public float fadeTime = 3.0f;

	private void Start()
	{
		characterEvents.deathEvent.Subscribe( Die );
	}

	public void Die( DamageInfo damageInfo )
	{
		if( ragdoll == null )
		{
			StartCoroutine( "WaitAndFadeOut" );
		}
		else
		{
			StartCoroutine( DoRagDoll( damageInfo ) );
		}
	}
		
	IEnumerator WaitAndFadeOut()
	{
		yield return new WaitForSeconds( cleanupTime );
		
		PlaneShadowProjector psp = GetComponentInChildren<PlaneShadowProjector>();
		if( psp != null )
		{
			Hierarchy.SafeDestroy( psp.gameObject );
		}
		
		Renderer[] rennies = gameObject.GetComponentsInChildren<Renderer>();
		foreach( Renderer ren in rennies )
		{
			FadeOutObject.DoFade( ren, fadeTime );
		}

		// The extra 0.05 lets the fades finish before the object is destroyed.
		Timer timer = new Timer( fadeTime + 0.05f );
		while( timer )
		{
			yield return null;
		}
		Hierarchy.SafeDestroy( gameObject );
	}

	IEnumerator DoRagDoll( DamageInfo damageInfo )
	{
		RagdollReturner ragret = new RagdollReturner();
		yield return Ragdoll.CreateAlignedRagdoll( gameObject, ragdoll, ragret );
	
		GameObject ragpop = ragret.ragdoll;
		InertRagdoll inert = ragpop.GetComponentInChildren<InertRagdoll>();
		Rigidbody baseBody = inert.baseBody;
		// A horizontal push along the impact direction, scaled by damage times 350; damage 10
		// gives a force of 3500.
		Vector3 forceVec = Math.FlattenY( damageInfo.impactInfo.impactVector ).normalized * damageInfo.damage * 350f;

		baseBody.AddForceAtPosition( forceVec, damageInfo.impactInfo.impactPoint );
		
		// Reparenting to the ragdoll keeps the conductor alive when this object is destroyed
		// below; its FollowBone is then removed.
		lightningConductor.transform.parent = inert.baseTransform;
		FollowBone fb = lightningConductor.gameObject.GetComponent<FollowBone>();

		if( damageInfo.damager != null && damageInfo.damager.combatantType == CombatantType.PlayerCharacter )
		{
			BasicHitFlash flash = ragpop.GetComponentInChildren<BasicHitFlash>();
			flash.Glow();
		}
		
		Destroy( fb );
		Hierarchy.SafeDestroy( gameObject );
	}

	public void CleanUp()
	{
		Hierarchy.SafeDestroy( gameObject );
	}
}
