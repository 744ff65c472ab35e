using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Animation/Animation Properties")]
public class AnimationProperties : MonoBehaviour {
    public Animation _anim;

    /// <summary>
    /// Gets the animation component of the current gameobject.
    /// </summary>
    /// <value>The animation component.</value>
    public Animation anim {
        get {
            if (_anim == null) {
                _anim = GetComponentInChildren<Animation>();
            }
            return _anim;
        }
    }

    [SerializeField]
    private List<AnimationEntry> propertyList;
    private Dictionary<string, AnimationEntry> _indexByName;
    /// <summary>
    /// Returns a dictionary which contains all animation entries by their
    /// names.
    /// </summary>
    public Dictionary<string, AnimationEntry> indexByName {
        get {
            // Built once on first use; it is not rebuilt when properties later reloads, and
            // duplicate names keep only the first entry.
            if (_indexByName == null && properties != null) {
                _indexByName = new Dictionary<string, AnimationEntry>(properties.Count);
                foreach (var entry in properties) {
                    if (!_indexByName.ContainsKey(entry.name)) {
                        _indexByName.Add(entry.name, entry);
                    }
                }
            }
            return _indexByName;
        }
    }

    /// <summary>
    /// Gets a list with all animations and their propertiess
    /// </summary>
    /// <value>The properties.</value>
    public List<AnimationEntry> properties {
        get {
            // Reloads whenever the clip count on the Animation component differs from the stored
            // list, so adding or removing clips refreshes the entries.
            if (propertyList == null || propertyList.Count != anim.GetClipCount()) {
                Reload();
            }

            return propertyList;
        }
    }

    public List<Transform> affectedTransforms = new List<Transform>();

    /// <summary>
    /// Reload all animations and their settings, based
    /// on the state before the previous Reload().
    /// This is a very helpful method when editing
    /// bone trees (adding new bones to move with animiation)
    /// </summary>
    public void Reload() {
        // The previous list is passed in so existing settings are kept across the reload; the
        // result is sorted by name.
        propertyList = AnimationEntry.GetList(this, propertyList);
        propertyList.Sort(CompareEntriesByName);
    }

    private static int CompareEntriesByName(AnimationEntry x, AnimationEntry y) {
        return x.name.CompareTo(y.name);
    }

    private void Awake() {
        // Each entry gets a back reference to this component before its settings are applied.
        if (properties != null) {
            foreach (var entry in properties) {
                entry.props = this;
                entry.Apply();
            }
        }            
    }

    public bool HasAnimation(string state) {
        if (indexByName == null) {
            return false;
        }

        return indexByName.ContainsKey(state);
    }

    /// <summary>
    /// Gets the animation entry with the specified state
    /// </summary>
    /// <returns>The entry.</returns>
    /// <param name="state">The name of the animation</param>
    private AnimationEntry GetEntry(string state) {
        // A missing state makes the dictionary indexer throw; it is rethrown with the state and
        // object name. Null is returned only when there is no index.
        try {
            if (indexByName != null) {
                return indexByName[state];
            }
        } catch (Exception e) {
            throw new Exception("Animation entry '" + state + "' not found in properties of: " + name + "\n" + e);
        }
        return null;
    }

    /// <summary>
    /// Gets the fade in time of an animation.
    /// 
    /// Fade in time is real-time, and is affected by baseSpeed
    /// of the animation.
    /// </summary>
    /// <returns>The fade in time.</returns>
    /// <param name="state">The name of the animation</param>
    public float GetFadeInTime(string state) {
        var entry = GetEntry(state);
        // fadeInTime is scaled by the clip's length divided by its base speed, e.g. 0.1 × (2 s /
        // 0.5) = 0.4 s.
        return entry.fadeInTime * (anim[state].length / GetBaseSpeed(state));
    }

    /// <summary>
    /// Get the base speed of an animation
    /// </summary>
    /// <returns>The base speed.</returns>
    /// <param name="state">The state.</param>
    public float GetBaseSpeed(string state) {
        AnimationEntry entry = GetEntry(state);
        return entry.speed;
    }

    public void MultiplyAllSpeed(float mul) {
        foreach (AnimationEntry entry in propertyList) {
            // Sets each entry's multiplier rather than compounding it, so calling twice with 2
            // still leaves 2.
            entry.speedMultiplier = mul;
        }        
    }

    public void MultiplyAnimSpeed(float mul, string nm) {
        foreach (AnimationEntry entry in propertyList) {
            if (entry.name == nm) {
                entry.speedMultiplier = mul;
            }
        }  
    }

    public void CopyFrom(AnimationProperties other) {
        _indexByName = null;

        var entries = new List<AnimationEntry>();
        // Only animations this object also has are copied; the name index was dropped first so
        // HasAnimation rebuilds it, and is dropped again once the copies replace the list.
        foreach (AnimationEntry entry in other.propertyList) {
            if (HasAnimation(entry.name)) {
                entries.Add(new AnimationEntry(entry, this));
            }
        }

        propertyList = entries;
        _indexByName = null;
    }
}
