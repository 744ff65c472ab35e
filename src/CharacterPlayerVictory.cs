/*
 * Plays the victory clip from its start, blending it to weight 0.95 over 0.5 seconds, waits for
 * the clip to reach its end, then waits out a Timer of 1.
 */
using System.Collections;
using UnityEngine;

public class CharacterPlayerVictory : CharacterScript
{
	public string victoryAnimation;

	public void DoVictory()
	{
		StartCoroutine( DoVictorySequence() );
	}

	IEnumerator DoVictorySequence()
	{
		// Move the animation
		AnimationState anis = character.animations[victoryAnimation];
		anis.normalizedTime = 0.0f;
		character.animations.Blend( victoryAnimation, 0.95f, 0.5f );
		while( anis.normalizedTime < 1f )
		{
			yield return null;
		}

		Timer timer = new Timer( 1f, true );
		while( timer )
		{
			yield return null;
		}
	}
}
