/*
 * Knocks a character down for a while: GetStunned starts DoGetStunned unless a stun is already
 * running. The coroutine plays the fall clip on layer 1, starts Repulse when the damage carries a
 * push time, waits for the fall clip and the rest of stunTime, plays the stand-up clip and fades
 * it out. isPlaying stays true from the fall until stand-up ends, because _isStunned covers the
 * time after the fall clip.
 */
using UnityEngine;
using System.Collections;

public class AI_A_GetStunned : AI_Action {
    public Animation animation;
    public NavigationEntity navigationEntity;
    public string fallDownAnimation;
    public string standUpAnimation;
    public float stunTime = 1.5f;

    private bool _isPlaying = false;
    private bool _isStunned = false;

    public bool isPlaying {
        get {
            return _isPlaying || _isStunned;
        }
    }

    private string currentAnimation = string.Empty;

    public void GetStunned(DamageInfo damageInfo) {
        if (!_isStunned) {
            StartCoroutine("DoGetStunned", damageInfo);
        }
    }

    private IEnumerator DoGetStunned(DamageInfo damageInfo) {
        currentAnimation = fallDownAnimation;
        AnimationState anis = animation[currentAnimation];
        anis.layer = 1;
        anis.normalizedTime = 0.0f;
        animation.CrossFade(currentAnimation);
        
        _isPlaying = true;
        _isStunned = true;

        RepulseForce repForce = damageInfo.repulseForce;

        if (repForce.repulseTime > 0) {
            StartCoroutine("Repulse", repForce);
        }

        // The timer starts with the fall, so the fall clip's time counts toward stunTime: a 1
        // second fall with the 1.5 default leaves 0.5 seconds lying down.
        Timer timer = new Timer(stunTime);
        while (anis.normalizedTime < 1.0f) {
            yield return null;
        }

        _isPlaying = false;
        while (timer) {
            yield return null;
        }

        currentAnimation = standUpAnimation;
        anis = animation[currentAnimation];
        anis.layer = 1;
        anis.normalizedTime = 0.0f;
        animation.CrossFade(currentAnimation);

        while (anis.normalizedTime < 1.0f) {
            yield return null;
        }

        // Fades the stand-up weight to 0 so the layer 0 movement clips show again.
        animation.Blend(currentAnimation, 0.0f);

        _isStunned = false;
    }

    /// <summary>
    /// Applies the force as a per-second amount, scaled by deltaTime each frame for repulseTime
    /// seconds, alongside the stun coroutine.
    /// </summary>
    private IEnumerator Repulse(RepulseForce repulseForce) {
        float repTime = repulseForce.repulseTime;
        Vector3 repForce = repulseForce.repulseForce;

        Timer t = new Timer(repTime);
        while (t) {
            Vector3 force = repForce * Time.deltaTime;

            navigationEntity.ApplyExternalForce(force);
            
            yield return null;
        }
    }
}
