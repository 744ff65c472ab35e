/*
 * Base for entrance sequences: Start calls StartSequence, which runs the DoSequence coroutine once
 * per component, guarded by playing. Subclasses override DoSequence and set ready; WaitUntilReady
 * returns null when ready, otherwise a coroutine that ends once ready is set. The base DoSequence
 * never sets ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AI_A_SpawnSequence : AI_Action {
    private bool playing = false;

    private bool _ready = false;
    public bool ready {
        get {
            return _ready;
        }
        protected set {
            _ready = value;
        }
    }

    public Coroutine WaitUntilReady() {
        if (_ready) return null;
        return StartCoroutine("WaitForReady");
    }

    /// <summary>
    /// The entrance begins as soon as the enemy has spawned.
    /// </summary>
    private void Start() {
        StartSequence();
    }

    public void StartSequence() {
        // playing is never cleared, so later calls do nothing.
        if (playing) return;
        playing = true;
        StartCoroutine("DoSequence");
    }

    protected virtual IEnumerator DoSequence() {
        yield break;
    }

    protected virtual IEnumerator WaitForReady() {
        while (!ready) {
            yield return null;
        }
    }
}
