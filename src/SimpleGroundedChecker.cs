/*
 * Every frame, casts a ray of castLength downward from castOffset above connectedTransform. A hit
 * sets isGrounded and stores the hit object's tag as currentSurfaceTag.
 */
using UnityEngine;
using System.Collections;

public class SimpleGroundedChecker : GroundedChecker 
{
    public override bool isGrounded 
    { 
        get; 
        protected set; 
    }

    public Transform connectedTransform;

    public LayerMask raycastLayers;
    public float castOffset = 5f;
    /// <summary>
    /// With offset 5 and length 5.2, the ray reaches 0.2 below the transform's position, so ground
    /// within that margin still counts.
    /// </summary>
    public float castLength = 5.2f;

    private void Awake()
    {
        StartCoroutine(CheckGrounded());
    }

    private IEnumerator CheckGrounded()
    {
        while (true)
        {
            RaycastHit hitInfo;
            if (Physics.Raycast(connectedTransform.position + Vector3.up * castOffset, -Vector3.up, out hitInfo, castLength, raycastLayers.value))
            {
                currentSurfaceTag = hitInfo.transform.gameObject.tag;
                isGrounded = true;
            }
            else
            {
                // Empty whenever nothing is hit.
                currentSurfaceTag = string.Empty;
                isGrounded = false;
            }
            yield return null;
        }
    }
}
