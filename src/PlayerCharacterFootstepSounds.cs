/*
 * Plays footstep actions only while the movement reports walking; PlayLandStep plays a step
 * regardless.
 */
using UnityEngine;

public class PlayerCharacterFootstepSounds : CharacterFootstepSounds
{
	public CharacterMovementRMC movementRMC;

	protected override void DoAction ()
	{
		if( movementRMC.walking )
		{
			base.DoAction();
		}
	}

	public void PlayLandStep()
	{
		PlaySound();
	}
}
