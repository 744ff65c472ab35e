/*
 * Runs a timed breath attack: StartAttack looks up the named limb on the target through its
 * LimbLookup, then DoAttack has AI_A_FireAtTargetFlying fire at that limb for attackDuration
 * seconds and stops it, with attacking true for the whole span.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AI_A_FireAtPlayer_Hovering : AI_Action {
    private bool _attacking;
    public bool attacking {
        get {
            return _attacking;
        }
    }

    public Animation animation;
    public string breatheAnimation = "Air-BreathFire";
    public float attackDuration = 3.0f;
    public AI_A_FireAtTargetFlying fireAtTarget;
    public string targetLimbName = "torso";

    public void StartAttack(NavigationEntity fireTarget) {
        _attacking = true;
        // The target needs a LimbLookup in its children; otherwise this line throws before any
        // attack starts.
        Transform targetTrans = fireTarget.GetComponentInChildren<LimbLookup>().GetLimb(targetLimbName);
        StartCoroutine("DoAttack", targetTrans);
    }

    private IEnumerator DoAttack(Transform fireTarget) {
        _attacking = true;

        fireAtTarget.FireAtTarget(fireTarget);
        Timer timer = new Timer(attackDuration);
        while (timer) {
            yield return null;
        }
        fireAtTarget.StopFire();
    
        _attacking = false;
    }
}
