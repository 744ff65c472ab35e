/*
 * Base for footstep effects: PlayFootStep calls the subclass's DoAction only when the ground
 * checker reports raw grounding and horizontal speed is above the threshold.
 */
using UnityEngine;

public abstract class CharacterFootstepAction : CharacterScript {
	
	public string surfaceTag {
		get {
			return grounding.currentSurfaceTag;
		}
	}
	
	private GroundedChecker _grounding;
	public GroundedChecker grounding {
		get {
			if(_grounding == null) {
				_grounding = character.rootTransform.GetComponentInChildren<GroundedChecker>();
			}
			return _grounding;
		}
	}
	
	public float movementThreshold = 0.1f;
	
	
	public virtual void PlayFootStep() {
		if(!grounding.isGroundedRaw ) {
			return;
		}
		
		// The squared horizontal speed is compared, so 0.1 corresponds to about 0.32 units per
		// second.
		if(character.velocity.FlattenY().sqrMagnitude < movementThreshold) {
			return;
		}
	
		DoAction();
	}
	
	protected virtual void DoAction() {
	}
}
