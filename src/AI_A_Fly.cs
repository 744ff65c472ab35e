/*
 * Steers a flying creature toward a point, one frame's step per FlyTo call, so it takes effect
 * only when called repeatedly. Each call turns the root toward the flattened target, moves it
 * forward at flyingSpeed, banks toward the side the target lies on, closes part of the height gap,
 * then DoUpwardsMotion pulls it toward a height above the terrain, and the flying clip is played.
 * The closer the target, the faster the turning, banking and height change.
 */
using UnityEngine;

public class AI_A_Fly : AI_Action {
    public LayerMask terrainLayers;
    public Animation animation;
    public string flyingAnimation = "Air-Idle";
    public float flyingSpeed = 10.0f;
    public float minRotationSpeed = 0.5f;
    public float maxRotationSpeed = 2.0f;

    private float bank = 0.0f;

    public void FlyTo(Vector3 flyingTarget) {
        Vector3 targetVector = Math.FlattenY(flyingTarget - rootTransform.position);
        float distance = (flyingTarget - rootTransform.position).magnitude;
        float velocityDivider = 50.0f;
        // 1 at the target, falling to 0 at 50 units or more; a target 20 units away gives 0.6.
        float velocityFactor = 1.0f - Mathf.Clamp(distance / velocityDivider, 0.0f, 1.0f);

        // Calculate rotation speed depending on distance.
        float rotationSpeed = Mathf.Clamp(maxRotationSpeed * velocityFactor, minRotationSpeed, maxRotationSpeed);

        // Rotate chimera towards the target.
        Vector3 newForward = Vector3.Slerp(rootTransform.forward, targetVector, Time.deltaTime * rotationSpeed);
        rootTransform.forward = newForward;

        // Move.
        rootTransform.position = rootTransform.position + rootTransform.forward * flyingSpeed * Time.deltaTime;

        // Vertical motion.
        Vector3 verticalTarget = flyingTarget;
        verticalTarget.y = rootTransform.position.y;

        // Positive when the target lies to the creature's left; at 50 units or more velocityFactor
        // is 0, so bank holds its last value.
        float sideness = Vector3.Dot(targetVector.normalized, -rootTransform.right);
        bank = Mathf.Lerp(bank, 1.0f * sideness, Time.deltaTime * 5.0f * velocityFactor);
        rootTransform.RotateAround(rootTransform.forward, bank);


        // Motion along the Y axis.
        float heightDifference = flyingTarget.y - rootTransform.position.y;
        // Moves a share of the height gap per second scaled by velocityFactor, so a distant target
        // gets no vertical chase here.
        rootTransform.position = rootTransform.position + new Vector3(0.0f, heightDifference, 0.0f) * Time.deltaTime * velocityFactor;

        // Vertical motion in respect to the terrain.
        DoUpwardsMotion();

        animation.Play(flyingAnimation);
    }

    /// <summary>
    /// Casts down from 10 units above the root and eases it toward 8 units above the hit point at
    /// rate 1 when lower than that and 0.5 otherwise, so it also sinks when flying higher; with no
    /// terrain hit, nothing changes.
    /// </summary>
    private void DoUpwardsMotion() {
        float minGroundHeightOffset = 8.0f;
        float startRaycastHeight = 10.0f;

        RaycastHit hit;
        if (Physics.Raycast(rootTransform.position + Vector3.up * startRaycastHeight, -Vector3.up, out hit, Mathf.Infinity, terrainLayers)) {
            Vector3 groundTargetPosition = hit.point + Vector3.up * minGroundHeightOffset;
            float yOffset = rootTransform.position.y - hit.point.y;

            // If Chimera is within "danger close", then float faster towards target height. Hence the wrecking ball will not hit it.
            if (yOffset < minGroundHeightOffset) {
                float danger = minGroundHeightOffset / yOffset;
                danger = danger * danger;
                rootTransform.position = Vector3.Lerp(rootTransform.position, groundTargetPosition, Time.deltaTime * 1.0f);
            } else {
                rootTransform.position = Vector3.Lerp(rootTransform.position, groundTargetPosition, Time.deltaTime * 0.5f);
            }
        }
    }
}
