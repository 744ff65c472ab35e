/*
 * Drives a fire breath: FireAtTarget starts the mouth effect aimed at a transform, starts
 * UpdateDirection to keep the mouth pointed at it every frame, blends the fire clip in over 0.2
 * seconds and plays sounds. StopFire stops the mouth, the aiming loop and the clip weight, and
 * attacking reflects the span between the two calls. Each FireAtTarget call starts its own
 * UpdateDirection loop, and StopFire's StopCoroutine by name ends all of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AI_A_FireAtTargetFlying : AI_Action {
    public ChimeraFireMouth fireMouth;
    public string fireAnimation = "Air-BreathFire";
    public GameObject fireProjectilePrefab;
    public Animation animation;
    public ParticleEmitter referenceEmitter;
    public CharacterWeaponSounds weaponSounds;
    public CharacterAttackSounds attackSounds;

    /// <summary>
    /// Keeps the missing-sounds warning to one log per component.
    /// </summary>
    private bool weGetTheMessage = false;

    private Transform _fireOrigin;
    private Transform fireOrigin {
        get {
            if (_fireOrigin == null) {
                _fireOrigin = fireMouth.transform;
            }
            return _fireOrigin;
        }
    }


    private AnimationState _fireAnimationState;
    private AnimationState fireAnimationState {
        get {
            if (_fireAnimationState == null) {
                _fireAnimationState = animation[fireAnimation];
            }
            return _fireAnimationState;
        }
    }


    private bool _attacking = false;
    public bool attacking {
        get {
            return _attacking;
        }
    }

    public void FireAtTarget(Transform fireTarget) {
        _attacking = true;
        fireMouth.StartFire(fireTarget);

        StartCoroutine("UpdateDirection", fireTarget);

        // Blend raises only this clip's weight, to 1 over 0.2 seconds, leaving the other clips
        // playing beneath it.
        animation.Blend(fireAnimation, 1.0f, 0.2f);

        if (weaponSounds != null) {
            weaponSounds.PlayWeaponSwoosh();
        } else {
            if (!weGetTheMessage) {
                Debug.LogWarning("No Sounds defined for this guy!", gameObject);
            }
            weGetTheMessage = true;
        }
        
        if (attackSounds != null) {
            attackSounds.PlayAttackSound();
        }
    }

    public void StopFire() {
        _attacking = false;
        fireMouth.StopFire();
        StopCoroutine("UpdateDirection");

        animation.Blend(fireAnimation, 0, 0.2f);
    }

    private IEnumerator UpdateDirection(Transform fireTarget) {
        while (true) {
            if (fireTarget != null) {
                // Aims from the mouth's own position at the target; a target that becomes null
                // stops the aiming but not the loop, which runs until StopFire.
                fireMouth.transform.forward = fireTarget.position - fireOrigin.position;
            }
            yield return null;
        }
    }
}
