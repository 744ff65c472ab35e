/*
 * Plays a hit reaction clip chosen by which side of the character the impact vector points to.
 * DoGetHit picks a list through GetDirectionalAnimations, plays a random clip from it on layer 1
 * from its start, and holds isPlaying true until that clip stops.
 */
using UnityEngine;
using System.Collections;

public class AI_A_GetHitDirectional : AI_A_GetHit {
    public Animation animation;
    public string[] hurtAnimationsRight = new string[2] { "gethit1", "gethit2" };
    public string[] hurtAnimationsLeft = new string[2] { "gethit1", "gethit2" };

    private Transform _trans;
    private Transform trans {
        get {
            if (_trans == null) {
                _trans = transform;
            }
            return _trans;
        }
    }

    protected override IEnumerator DoGetHit(DamageInfo damageInfo) {
        string[] hurtAnimations = GetDirectionalAnimations(damageInfo);
        currentAnimation = Arrays.PickRandom(hurtAnimations);
        AnimationState anis = animation[currentAnimation];
        // Layer 1, as the stun clips: the movement clips cross-faded on layer 0 cannot cut it short.
        anis.layer = 1;
        anis.normalizedTime = 0.0f;
        animation.CrossFade(currentAnimation);

        isPlaying = true;
        // Ends once the clip is no longer playing, whether it finished or another clip replaced
        // it.
        while (animation.IsPlaying(currentAnimation)) {
            yield return null;
        }
        isPlaying = false;
    }

    /// <summary>
    /// Both vectors are flattened first, so only horizontal direction counts. A positive dot, an
    /// impact vector pointing toward the character's right, selects hurtAnimationsLeft; zero or
    /// negative selects hurtAnimationsRight. An unrotated character hit with impact vector (1, 0,
    /// 0) gives a dot of 1 and the left list.
    /// </summary>
    private string[] GetDirectionalAnimations(DamageInfo damageInfo) {
        Vector3 flatRight = Math.FlattenY(trans.right).normalized;
        Vector3 flatHit = Math.FlattenY(damageInfo.impactInfo.impactVector).normalized;

        float dot = Vector3.Dot(flatRight, flatHit);
        
        if (dot > 0.0f) {
            return hurtAnimationsLeft;
        } else {
            return hurtAnimationsRight;
        }
    }
}
