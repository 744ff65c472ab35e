/*
 * Slides the character away from a minotaur head-toss attacker while it stays grounded, turning it
 * over a 0.2 Timer to face opposite the toss direction. The beingTossed flag lets only one toss
 * run at a time.
 */
using ChopperUtilities;
using System;
using System.Collections;
using UnityEngine;

public class CharacterTossed : CharacterScript
{
	public float tossSpeed = 3f;
	public LayerMask surfaceLayers;
	public CharacterGroundedChecker groundedChecker;
	private bool beingTossed = false;

	private void Start()
	{
		character.events.damageEvent.Subscribe( OnDamaged );
	}

	private void OnDamaged( DamageInfo damageInfo )
	{
		if( beingTossed )
		{
			return;
		}
		
		if( damageInfo.damageType != DamageType.minotaur_headtoss )
		{
			return;
		}
		
		Vector3 tosserPosition = damageInfo.damager.cachedTransform.position;
		Vector3 tossDirection = Math.FlattenZ( Math.FlattenY( trans.position - tosserPosition ) ).normalized;
		
		RaycastHit hInfo;
		// If a surface lies within 3 units along the toss path, one unit above the feet, the x
		// part of the direction is mirrored.
		bool hitSomething = Physics.Linecast
			(
				trans.position + Vector3.up,
				trans.position + Vector3.up + tossDirection * 3f,
				out hInfo,
				surfaceLayers
			);
		if( hitSomething )
		{
			tossDirection.x *= -1;
		}
		
		StartCoroutine( "Toss", tossDirection );
	}

	IEnumerator Toss( Vector3 tossDirection )
	{
		beingTossed = true;
		StartCoroutine( "RotateToOpposite", -tossDirection );
		// Moves tossSpeed units per second until the character leaves the ground; if it starts in
		// the air, it does not move at all.
		while( groundedChecker.isGrounded )
		{
			character.rootTransform.position += tossDirection * tossSpeed * Time.deltaTime;
			yield return null;
		}
		beingTossed = false;
	}

	IEnumerator RotateToOpposite( Vector3 rotateDirection )
	{
		Timer t = new Timer( 0.2f );
		Vector3 src = character.rootTransform.forward;
		while( t )
		{
			character.rootTransform.forward = Vector3.Slerp( src, rotateDirection, t.progress );
			yield return null;
		}
		character.rootTransform.forward = rotateDirection;
	}
}
