/*
 * Puts dust particles at the character's feet. An ordinary footstep call emits one particle, but
 * only when the character is on the ground and moving sideways fast enough. A landing emits two
 * particles with no checks. The grounded checker is found under the character's root on first use
 * and then cached.
 */
using UnityEngine;

public class CharacterFootstepDust : CharacterScript {
    public ParticleSystem dustParticles;
    private GroundedChecker _grounding;
    public float movementThreshold = 0.1f;

    public GroundedChecker grounding {
        get {
            if(_grounding == null) {
                _grounding = character.rootTransform.GetComponentInChildren<GroundedChecker>();
            }
            return _grounding;
        }
    }

    public void EmitLandDust() {
        EmitDust(true);
        EmitDust(true);
    }

    public void EmitDust() {
        EmitDust(false);
    }

    /// <summary>
    /// When always is true, both the grounded check and the speed check are skipped.
    /// </summary>
    public void EmitDust(bool always) {
        if(!always && !grounding.isGroundedRaw) {
            return;
        }
        if(!always) {
            // The threshold is compared with the squared horizontal speed, so the default 0.1
            // stands for a speed of about 0.32 units per second.
            if(Math.FlattenY(character.velocity).sqrMagnitude < movementThreshold) {
                return;
            }
        }
        dustParticles.Emit(1);
    }
}
