/*
 * Each frame casts a ray straight down from a point above the object and eases the object's height
 * toward a target. The target is desiredAltitude, raised to sit minGroundDistance above any ground
 * the ray hits. Movement uses a Lerp scaled by deltaTime and smoothing, and the selection gizmo
 * shows the ray origin and the current target height.
 */
using UnityEngine;

public class AltitudeControl : MonoBehaviour 
{
    public LayerMask castLayers;

    private float currentAltitude;

    private Transform _trans;

    /// <summary>
    /// The ray starts this far above the object, so ground higher than the object itself is still
    /// found.
    /// </summary>
    public Vector3 castOffset = 20f * Vector3.up;
    public float desiredAltitude = 7f;
    public float minGroundDistance = 3f;

    public float smoothing = 2f;

    public Transform trans
    {
        get
        {
            if (_trans == null)
            {
                _trans = transform;
            }
            return _trans;
        }
    }

    void Update()
    {
        Vector3 pos = trans.position;

        RaycastHit hitInfo;
        if (Physics.Raycast(trans.position + castOffset, Vector3.down, out hitInfo, float.PositiveInfinity, castLayers))
        {
            // Example: desiredAltitude 7, ground hit at y 5 and minGroundDistance 3 give a target
            // of max(7, 8) = 8.
            currentAltitude = Mathf.Max(desiredAltitude, hitInfo.point.y + minGroundDistance);
            // With smoothing 2 at 60 frames per second the lerp factor is about 0.033, so each
            // frame closes roughly 3% of the remaining gap.
            pos.y = Mathf.Lerp(pos.y, currentAltitude, Time.deltaTime * smoothing);
            // Keeps the object from ending below the hit point while the lerp is still catching
            // up.
            pos.y = Mathf.Max(pos.y, hitInfo.point.y);
        }
        else
        {
            currentAltitude = desiredAltitude;
            pos.y = Mathf.Lerp(pos.y, currentAltitude, Time.deltaTime * smoothing);
        }
        trans.position = pos;
    }

    void OnDrawGizmosSelected()
    {
        Vector3 pos = trans.position;
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(pos + castOffset, .4f);
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(new Vector3(pos.x, currentAltitude, pos.z), .4f);
    }
}
