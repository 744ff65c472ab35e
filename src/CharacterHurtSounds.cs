/*
 * Plays one random hurt sound through CharacterSounds, honoring its playChance roll.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterHurtSounds : CharacterSounds
{
	public List<AudioAsset> hurtSounds = new List<AudioAsset>();

	public void PlayHurtSound()
	{
		this.PlayRandom( this.hurtSounds );
	}
}
