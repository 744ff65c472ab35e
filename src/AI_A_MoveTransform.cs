/*
 * Moves the root straight toward a target by speed × deltaTime per MoveTo call; at the target,
 * normalizing the zero vector leaves it in place.
 */
using UnityEngine;

public class AI_A_MoveTransform : AI_A_Travel {

    public float speed = 5.0f;

    public override void MoveTo(Vector3 target) {
        Vector3 targetVector = (target - rootTransform.position).normalized;
        rootTransform.position = rootTransform.position + targetVector * speed * Time.deltaTime;
    }
}
