/*
 * Drives the playback speed of selected animation states from per-entry and global multipliers.
 * Start resolves each named entry through CharacterAnimationSets to an AnimationState and records
 * that state's speed at that moment. Update then rewrites each resolved state's speed every frame
 * as that recorded speed times the entry multiplier times the global one, so any speed set on
 * those states elsewhere is overwritten. FadeGlobalSpeed changes the global multiplier gradually
 * through a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationSpeedMultiplier : MonoBehaviour {
    public const float MIN_MULTIPLIER = 0.0f;
    public const float MAX_MULTIPLIER = 3.0f;

    private CharacterAnimationSets _anim;
    public CharacterAnimationSets anim {
        get {
            if (_anim == null) {
                _anim = GetComponentInChildren<CharacterAnimationSets>();
            }
            return _anim;
        }
    }

    public List<AnimationSpeedInfo> anims = new List<AnimationSpeedInfo>();
    public float globalSpeedMultiplier = 1.0f;

    private void Start() {
        foreach (var info in anims) {
            // Entries with no animation name keep a null state, and Update skips them.
            if (string.IsNullOrEmpty(info.animation)) {
                continue;
            }
            // The name is resolved through CharacterAnimationSets, so the clip mapped for the mode
            // active at Start is used; a later mode change does not re-resolve it.
            info.state = anim[info.animation];
            info.originalSpeed = info.state.speed;
        }
    }

    private void Update() {
        // Clamping every frame also catches values typed into the inspector; a multiplier of 0
        // freezes the states.
        globalSpeedMultiplier = Mathf.Clamp(globalSpeedMultiplier, MIN_MULTIPLIER, MAX_MULTIPLIER);
        foreach (var info in anims) {
            if (info.state == null) {
                continue;
            }
            info.speedMultiplier = Mathf.Clamp(info.speedMultiplier, MIN_MULTIPLIER, MAX_MULTIPLIER);
            // Example: an original speed of 1.2, an entry multiplier of 0.5 and a global
            // multiplier of 2 give 1.2 × 0.5 × 2 = 1.2.
            info.state.speed = info.originalSpeed
                * info.speedMultiplier
                * globalSpeedMultiplier;
        }
    }

    private struct FadeInfo {
        public float targetValue;
        public float duration;
        public FadeInfo(float targetValue, float duration) {
            this.targetValue = targetValue;
            this.duration = duration;
        }
    }
    public Coroutine FadeGlobalSpeed(float targetValue, float duration) {
        // Stopping by name first keeps a single fade running, and a new fade starts from the
        // current global value. Starting by string is what lets StopCoroutine by string find it.
        StopCoroutine("_FadeGlobalSpeed");
        return StartCoroutine("_FadeGlobalSpeed", new FadeInfo(targetValue, duration));
    }

    private IEnumerator _FadeGlobalSpeed(FadeInfo info) {
        float start = globalSpeedMultiplier;
        Timer t = new Timer(info.duration);
        while (t) {
            globalSpeedMultiplier = Mathf.Lerp(start, info.targetValue, t.progress);
            yield return null;
        }
        // Sets the exact target after the loop, since the last interpolated value may fall short
        // of it.
        globalSpeedMultiplier = info.targetValue;
    }
}

[System.Serializable]
public class AnimationSpeedInfo {
    public string animation;
    public float speedMultiplier;
    internal AnimationState state;
    internal float originalSpeed;

    public AnimationSpeedInfo(string animation) : this(animation, 1.0f) { }
    public AnimationSpeedInfo(string animation, float speedMultiplier) : this (animation, speedMultiplier, null) { }

    public AnimationSpeedInfo(string animation, float speedMultiplier, AnimationState state) {
        this.animation = animation;
        this.speedMultiplier = speedMultiplier;
        this.state = state;
        // Without a state the original speed defaults to 1; Start replaces it for named entries.
        this.originalSpeed = state == null ? 1.0f : state.speed;
    }
}
