/*
 * Fakes a drop shadow by placing a plane on the first surface below the object each frame. A
 * downward raycast against the shadow layers places the plane just above the hit and tilts it to
 * the surface normal. The renderer is shown only while there is a hit.
 */
using UnityEngine;

public class PlaneShadowProjector : MonoBehaviour {
	public float		castDistance		= 5f;
	public float		shadowSize			= 1.5f;
	public float		shadowFloorOffset	= 0.05f;
	public	LayerMask	shadowLayers;
	public	Transform	shadowPlane;
	
	private	Renderer	_shadowRenderer;
	private	Transform	_trans;

	private	Renderer	shadowRenderer {
		get {
			if(_shadowRenderer == null)
				_shadowRenderer = shadowPlane.GetComponentInChildren<Renderer>();
			return _shadowRenderer;
		}
	}
	
	private Transform	trans {
		get {
			if(_trans == null)
				_trans = transform;
			return _trans;
		}
	}
	
	private Vector3 shadowPos;
	private bool hasShadow;

	void Start () {
		// The scale is set once, so later changes to shadowSize do not resize the plane.
		shadowPlane.localScale = new Vector3(shadowSize, shadowSize, shadowSize);
	}
	
	void Update () {
		// Hidden first, so a miss leaves no stale shadow.
		shadowRenderer.enabled = false;
		hasShadow = false;

		RaycastHit hit;
		if(Physics.Raycast(trans.position, -Vector3.up, out hit, castDistance, shadowLayers)) {
			// The lift is along world up, not along the surface normal.
			shadowPlane.position	= hit.point + (Vector3.up * shadowFloorOffset);
			shadowPlane.up			= hit.normal;
			
			shadowRenderer.enabled = true;
			hasShadow = true;
			shadowPos = hit.point;
		}
	}
	
	void OnDrawGizmosSelected() {
		Gizmos.color = Color.gray;
		// Without a hit, the gizmo points to the end of the cast range.
		Vector3 point = hasShadow ? shadowPos : (trans.position - (Vector3.up * castDistance));
		float size = shadowSize * 0.5f;
		Gizmos.DrawLine(trans.position, point + (Vector3.right * size));
		Gizmos.DrawLine(trans.position, point - (Vector3.right * size));
		
		Gizmos.DrawLine(trans.position, point + (Vector3.forward * size));
		Gizmos.DrawLine(trans.position, point - (Vector3.forward * size));
		
		GizmosUtils.DrawCircleXZ(point, size);
	}
}
