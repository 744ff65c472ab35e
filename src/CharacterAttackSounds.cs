/*
 * Plays one random attack sound through CharacterSounds, subject to its playChance roll.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterAttackSounds : CharacterSounds
{
	public List < AudioAsset > attackSounds = new List< AudioAsset > ();

	public void PlayAttackSound()
	{
		PlayRandom( attackSounds );
	}
}
