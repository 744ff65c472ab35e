using UnityEngine;

public class FollowBone : MonoBehaviour {
    public string boneName;
    private Transform bone;
    private Transform trans;
    
	// Use this for initialization
	void Awake () {
        trans = transform;
        // The LimbLookup must sit on this object or a parent, and boneName must exist there, or
        // LateUpdate fails on a null bone.
        LimbLookup limbLookup = Hierarchy.GetComponentInParents<LimbLookup>(trans);
        bone = limbLookup.GetLimb(boneName);
	}
	
	// Update is called once per frame
	void LateUpdate () {
        trans.position = bone.position;
        trans.rotation = bone.rotation;
	}

    /// <summary>
    /// Useful before shooting a projectile, as the actual
    /// spawning of a projectile happens in FixedUpdate.
    /// 
    /// LateUpdate happens after FixedUpdate.
    /// </summary>
    public void ForceUpdate() {
        // Copies the bone pose right away instead of waiting for LateUpdate.
        LateUpdate();
    }
}
