/*
 * Turns the root to face a direction in the horizontal plane over several frames. Each LookAlong
 * call stops the running _LookAlong coroutine and starts a new one, which slerps forward toward
 * the direction until their dot reaches 0.95, about 18 degrees, and then snaps exactly onto it.
 */
using UnityEngine;
using System.Collections;

public class AI_A_FocusOn : AI_Action {
    public float rotationSpeed = 12.0f;

    public void LookAt(Vector3 lookTarget) {
        Vector3 lookDirection = lookTarget - rootTransform.position;
        LookAlong(lookDirection);
    }

    public void LookAlong(Vector3 lookDirection) {
        // Flatten look direction onto the horizontal plane.
        lookDirection = Math.FlattenY(lookDirection);
        // A near-zero flattened direction, such as a target straight above, is ignored and any
        // turn already running carries on.
        if (lookDirection.sqrMagnitude > 0.0001f) {
            StopCoroutine("_LookAlong");
            StartCoroutine("_LookAlong", lookDirection);
        }
    }

    private IEnumerator _LookAlong(Vector3 dir) {
        dir.Normalize();

        float dot = Vector3.Dot(dir, rootTransform.forward);

        while (dot < 0.95f) {
            // Each frame covers deltaTime × rotationSpeed of the remaining turn, about 0.2 at 60
            // fps with the default of 12.
            rootTransform.forward = Vector3.Slerp(rootTransform.forward, dir, Time.deltaTime * rotationSpeed);
            dot = Vector3.Dot(dir, rootTransform.forward);

            yield return null;
        }

        rootTransform.forward = dir;
    }
}
