/*
 * Maps logical animation names to the clip to play for the current AnimationMode, and forwards
 * playback calls to the Animation component found in children. Awake indexes the inspector array
 * by animationName and keeps the first of any duplicates. Every call then resolves its name
 * through GetName, which either falls back to the given name or throws, depending on
 * generateExceptions. Changed lets a caller detect a mode switch since its previous query.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAnimationSets : MonoBehaviour, IEnumerable {
    public enum AnimationMode {
        DEFAULT = 0,
        OFFENSE = 1,
        ANY = 99,
    }

    private Animation _anim;
    private AnimationProperties _props;

    /// <summary>
    /// Holds the last mode each caller saw, keyed by the caller object, and is read only by
    /// Changed.
    /// </summary>
    private Dictionary<object, AnimationMode> objects = new Dictionary<object, AnimationMode>();
    private Dictionary<string, AnimationEntry> anims = new Dictionary<string, AnimationEntry>();

    public bool generateExceptions;
    public AnimationMode mode;

    // organized in another way so it can be set using the editor
	public AnimationEntry[] animations;

    [System.Serializable]
    public class AnimationForMode {
        public AnimationMode mode;
        public string name;
    }

    [System.Serializable]
    public class AnimationEntry {
        public string animationName;
        public AnimationForMode[] animationsPerMode;

        /// <summary>
        /// Entries are checked in array order, and the first one that is ANY or matches the mode
        /// wins, so an earlier ANY hides any later mode-specific entry. Example: [ANY→"Idle",
        /// OFFENSE→"Guard"] returns "Idle" even in OFFENSE.
        /// </summary>
        public string Get(AnimationMode am, string def) {
            foreach (AnimationForMode forMode in animationsPerMode) {
                if (forMode.mode == AnimationMode.ANY) {
                    return forMode.name;
                }
                if (forMode.mode == am) {
                    return forMode.name;
                }
            }
            return def;
        }
    }

    private Animation anim {
        get {
            if (_anim == null) {
                _anim = GetComponentInChildren<Animation>();
            }
            return _anim;
        }
    }

    private AnimationProperties props {
        get {
            if (_props == null) {
                _props = GetComponentInChildren<AnimationProperties>();
            }
            return _props;
        }
    }

    private void Awake() {
        foreach (var entry in animations) {
            if (!anims.ContainsKey(entry.animationName)) {
                anims.Add(entry.animationName, entry);
            }
        }
    }

    public virtual AnimationState this[string name] {
        get {
            return anim[GetName(name)];
        }
    }

    public string GetName(string name) {
        if (!anims.ContainsKey(name)) {
            if (generateExceptions) {
                throw new System.Exception("CharacterAnimationSets does not contain an animation called '" + name + "'");
            }
            return name;
        }

        // With generateExceptions off, the default is the name itself, so a missing mode entry
        // falls back to it. With it on, the default is null, which leads to the exception below.
        var ret = anims[name].Get(mode, generateExceptions ? null : name);
        if (ret == null) {
            if (generateExceptions) {
                throw new System.Exception("CharacterAnimationSets does not contain a entry for mode '" + mode + " for animation '" + name + "'");
            }
            return name;
        }

        return ret;
    }

    public bool Changed(object o) {
        if (!objects.ContainsKey(o)) {
            objects.Add(o, AnimationMode.DEFAULT);
        }
        // A caller not seen before is recorded as DEFAULT, so its first call returns true only
        // when the current mode is not DEFAULT. Example: in OFFENSE the first call returns true
        // and the next returns false.
        var ret = mode != objects[o];
        objects[o] = mode;
        return ret;
    }

    public bool IsPlaying(string name) {
        name = GetName(name);
        return anim.IsPlaying(name);
    }

    public void Stop(string name) {
        name = GetName(name);
        anim.Stop(name);
    }

    public void Blend(string name, float value) {
        name = GetName(name);
        // The fade time is looked up in AnimationProperties under the resolved clip name, so that
        // clip needs an entry there.
        anim.Blend(name, value, props.GetFadeInTime(name));
    }

    public void Blend(string name, float value, float fadeTime) {
        name = GetName(name);
        anim.Blend(name, value, fadeTime);
    }

    public void CrossFade(string name) {
        name = GetName(name);
        anim.CrossFade(name, props.GetFadeInTime(name));
    }

    public void CrossFade(string name, float fadeTime) {
        name = GetName(name);
        anim.CrossFade(name, fadeTime);
    }

    public void SyncLayer(int layer) {
        anim.SyncLayer(layer);
    }

    public void Sample() {
        anim.Sample();
    }

    /// <summary>
    /// Enumerates the underlying Animation's states, not the entries of this component.
    /// </summary>
    public IEnumerator GetEnumerator() {
        return anim.GetEnumerator();
    }
}
