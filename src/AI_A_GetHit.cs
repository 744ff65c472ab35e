/*
 * Base for hit reactions: DoAction starts DoGetHit as a coroutine, which here only waits one
 * frame. Subclasses override DoGetHit to play a clip and set isPlaying, whose setter only they can
 * reach.
 */
using UnityEngine;
using System.Collections;

public class AI_A_GetHit : AI_Action {
    private bool _isPlaying;
    public bool isPlaying {
        get {
            return _isPlaying;
        }
        protected set {
            _isPlaying = value;
        }
    }

    protected string currentAnimation = string.Empty;

    public virtual void DoAction(DamageInfo damageInfo) {
        // Starting by name runs the override; no guard exists, so each call starts another
        // coroutine.
        StartCoroutine("DoGetHit", damageInfo);
    }

    protected virtual IEnumerator DoGetHit(DamageInfo damageInfo) {
        yield return null;
    }
}
