/*
 * Plays jump, fall and landing clips on the Character's animation sets, driven by its vertical
 * velocity and ground state. The Start coroutine evaluates them once per frame while the component
 * is enabled. vertDir remembers the airborne phase, so the landing clip fires only after a fall
 * and the jump clip restarts only when leaving the ground from none.
 */
using UnityEngine;
using System.Collections;

public class VerticalMovementAnimation : MonoBehaviour {
    protected enum VerticalDirection {
        none,
        up,
        down,
    }

    private VerticalDirection vertDir;

    private Character
        _character = null;
    private Character character {
        get {
            if (_character == null) {
                _character = GetComponent<Character>();
            }
            return _character;
        }
    }

    public string jumpUpAnimation = "Jump up";
    public string fallingAnimation = "Jump down";
    public string landingAnimation = "Jump land";

    private IEnumerator Start() {
        while (true) {
            if (enabled) {
                Execute();
            }
            yield return null;
        }
    }

    public void Execute() {
        // Landing uses the raw grounded flag, while the fall check below also requires isGrounded
        // to be false, so the two flags can disagree.
        if (character.ground.isGroundedRaw) {
            if (vertDir == VerticalDirection.down) {
                character.animations[landingAnimation].normalizedTime = 0.0f;
                
                // as the longer you fall, the higher you have to jump to get back up, it's
                // important to exactly mirror the landing blend factor from the fall down speed
                float blend = 0.7f + Mathf.Clamp(character.velocity.y * -0.05f, 0.0f, 0.3f);
                character.animations.Blend(landingAnimation, blend);
            }

            character.animations.Blend(jumpUpAnimation, 0.0f);
            character.animations.Blend(fallingAnimation, 0.0f);
            vertDir = VerticalDirection.none;
        } else {
            // Requiring none keeps the jump clip from rewinding on every rising frame.
            if (character.velocity.y > 0.0f && vertDir == VerticalDirection.none) {
                character.animations[jumpUpAnimation].normalizedTime = 0.0f;
                character.animations.CrossFade(jumpUpAnimation, 0.1f);
                vertDir = VerticalDirection.up;
            }
            // This crossfade repeats on every falling frame while airborne.
            if (character.velocity.y < 0.0f && !character.ground.isGrounded) {
                character.animations.CrossFade(fallingAnimation, 0.35f);
                vertDir = VerticalDirection.down;
            }
        }
    }
}
