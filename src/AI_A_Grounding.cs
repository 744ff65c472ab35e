/*
 * Snaps the transform onto the surface below it: Ground casts a ray down from
 * groundRaycastDistance above the position, 100 units long, against surfaceLayers. On a hit it
 * moves onto the hit point, records the surface's tag and sets isGrounded; otherwise it only
 * clears isGrounded. Update repeats this every frame while autoGround is set.
 */
using UnityEngine;

public class AI_A_Grounding : GroundedChecker {
    public LayerMask surfaceLayers;

    private bool _isGrounded = false;

    public float groundRaycastDistance = 5.0f;

    private Transform _trans;
    public Transform trans {
        get {
            if (_trans == null) {
                _trans = transform;
            }
            return _trans;
        }
    }

    public bool autoGround = true;

    public override bool isGrounded {
        get {
            return _isGrounded;
        }
        protected set {
            _isGrounded = value;
        }
    }

    public void Ground() {
        RaycastHit hit;
        // Starting 5 units up means a surface up to 5 units above the position still counts, and
        // the ray reaches 95 units below it.
        if (Physics.Raycast(trans.position + Vector3.up * groundRaycastDistance, -Vector3.up, out hit, 100.0f, surfaceLayers)) {
            trans.position = hit.point;
            currentSurfaceTag = hit.transform.gameObject.tag;
            isGrounded = true;
        } else {
            isGrounded = false;
        }
    }

    private void Update() {
        if (autoGround) {
            Ground();
        }
    }
}
