using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a random hurt clip regardless of where the impact came from.
/// </summary>
public class AI_A_GetHit_Simple : AI_A_GetHit {
    public Animation animation;
    public string[] hurtAnimations = new string[2] { "gethit1", "gethit2" };

    protected override IEnumerator DoGetHit(DamageInfo damageInfo) {
        currentAnimation = Arrays.PickRandom(hurtAnimations);
        AnimationState anis = animation[currentAnimation];
        // Layer 1, as the stun clips: the movement clips cross-faded on layer 0 cannot cut it short.
        anis.layer = 1;
        anis.normalizedTime = 0.0f;
        animation.CrossFade(currentAnimation);

        isPlaying = true;
        // Holds isPlaying true until the clip has stopped.
        while (animation.IsPlaying(currentAnimation)) {
            yield return null;
        }
        isPlaying = false;
    }
}
