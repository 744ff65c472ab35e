/*
 * In Awake, reparents each listed transform under the bone that LimbLookup returns for its set's
 * limb name. With realign on, it also resets the transform's local position, rotation and scale to
 * the preset's offsets.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ParentingPreset {
    public Transform transform;
    public bool realign = true;
    public Vector3 positionOffset = Vector3.zero;
    public Vector3 rotationOffset = Vector3.zero;
    public Vector3 scaleOffset = Vector3.one;
}

[System.Serializable]
public class LimbParentSet {
    public string parentLimbName;
    public ParentingPreset[] transformsToParent;
}

public class ParentToLimb : MonoBehaviour {
    public LimbLookup limbLookup;
    public List<LimbParentSet> parentSets;

	private void Awake() {
        foreach (var set in parentSets) {
            // An unknown limb name gives a null parent, which moves the children to the scene
            // root.
            Transform parent = limbLookup.GetLimb(set.parentLimbName);
            foreach (var preset in set.transformsToParent) {
                Transform child = preset.transform;
                child.parent = parent;
                if (preset.realign) {
                    child.localPosition = preset.positionOffset;
                    // rotationOffset holds Euler angles in degrees.
                    child.localRotation = Quaternion.Euler(preset.rotationOffset);
                    child.localScale = preset.scaleOffset;
                }
            }
        }
	}
}
