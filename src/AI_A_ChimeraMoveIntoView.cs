/*
 * Flies a creature from just outside one side of the main camera's view to a point in front of it,
 * ending turned back toward the camera, over two seconds. MoveIntoView starts the DoMoveIntoView
 * coroutine unless a move is under way; that coroutine picks a random side, has GetMovePositions
 * compute the start and end poses from the camera and the ground, plays an attack sound, then
 * eases position and heading while banking. moving and inPosition report progress, and Reset
 * clears both.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AI_A_ChimeraMoveIntoView : MonoBehaviour {
    public LayerMask groundLayers;
    public AI_BehaviourPrioritizer brain;
    public CharacterAttackSounds attackSounds;

    public float minDistanceToGround = 10.0f;
    public float attackHeightOffset = 3.0f;
    public float viewportOffset = 0.1f;
    public float attackDistance = 30.0f;
    

    private bool _moving = false;
    public bool moving {
        get {
            return _moving;
        }
    }

    private bool _inPosition = false;
    public bool inPosition {
        get {
            return _inPosition;
        }
    }

    private Camera _cam;
    private Camera cam {
        get {
            if (_cam == null) {
                _cam = Camera.main;
            }
            return _cam;
        }
    }

    public Transform rootTransform;

    
    private Vector3 endPosition;
    private Vector3 startPosition;

    private Vector3 camForward;
    private Vector3 targetForward;


    public void MoveIntoView() {
        if (!moving) {
            StartCoroutine("DoMoveIntoView");
        }
    }

    private IEnumerator DoMoveIntoView() {
        float rnd = UnityEngine.Random.Range(-1.0f, 1.0f);
        // Mathf.Sign returns 1 for zero, so dir is exactly -1 or 1.
        float dir = Mathf.Sign(rnd); // Take a polar direction, left or right.

        // Also places the root at the start pose before the first frame of the flight.
        GetMovePositions(dir);
        attackSounds.PlayAttackSound();

        _moving = true;
        _inPosition = false;

        float duration = 2.0f;
        Timer timer = new Timer(duration);

        Vector3 forward = rootTransform.forward;
        while (timer) {
            float prog = EasingFunction.easeOut.Ease(timer.progress);

            // Lerp positions.
            rootTransform.position = Vector3.Lerp(startPosition, endPosition, prog);
            
            // Rotate.
            forward = Vector3.Slerp(camForward, targetForward, prog);
            rootTransform.forward = forward;

            // Banking.
            float bank = dir * 125.0f * (1.0f - prog * prog);
            // The bank starts at 125 degrees toward dir and falls off as 1 - prog², so it is 93.75
            // degrees at prog 0.5 and 0 at the end. Because forward is reassigned just above on
            // each frame, the roll does not build up across frames.
            bank *= Mathf.Deg2Rad;
            rootTransform.RotateAround(rootTransform.forward, bank);

            yield return null;
        }

        _moving = false;
        _inPosition = true;
    }

    private void GetMovePositions(float direction) {
        // Get positions/rotations.
        camForward = Math.FlattenY(cam.transform.forward);
        targetForward = Math.FlattenY(-cam.transform.forward);

        float endViewportPos = 0.5f + viewportOffset;
        // With viewportOffset 0.1, endViewportPos is 0.6 and the start x becomes 1.1 or -0.1, just
        // off screen on the chosen side.
        float startViewportPos = 0.5f + endViewportPos * direction;

        // The end point is centred horizontally, a little above mid-screen, attackDistance units
        // in front of the camera.
        endPosition = cam.ViewportToWorldPoint(new Vector3(0.5f, 0.6f, attackDistance));
        startPosition = cam.ViewportToWorldPoint(new Vector3(startViewportPos, 0.6f, attackDistance));

        RaycastHit hit;
        // Casts down from 50 units above the end point; if the end lies closer than
        // minDistanceToGround above the ground it is lifted, e.g. ground at y 2 and end at y 5
        // gives a distance of 3, below 10, so the end moves to y 12.
        if (Physics.Raycast(endPosition + Vector3.up * 50.0f, -Vector3.up, out hit, Mathf.Infinity, groundLayers)) {
            float dist = endPosition.y - hit.point.y;
            if (dist < minDistanceToGround) {
                endPosition = hit.point + Vector3.up * minDistanceToGround;
            }
        }

        // The start is always attackHeightOffset above the end, so the flight descends as it comes
        // in.
        startPosition.y = endPosition.y + attackHeightOffset;

        rootTransform.position = startPosition;

        // Passes a yaw of 5 degrees opposite to dir for the starting heading.
        camForward = Math.RotateVectorAroundPoint(camForward, Vector3.up, Quaternion.Euler(0.0f, -direction * 5.0f, 0.0f));
        rootTransform.forward = camForward;
    }

    /// <summary>
    /// Clears the flags only; a DoMoveIntoView still running keeps moving and sets them again when
    /// it finishes.
    /// </summary>
    public void Reset() {
        _inPosition = false;
        _moving = false;
    }
}
