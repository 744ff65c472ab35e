/*
 * Detects when a transform passes through geometry between frames. LateUpdate linecasts from last
 * frame's position to the current one and can snap the transform to the hit point.
 */
using UnityEngine;

public class ProjectileLineHitTest : MonoBehaviour {

	public LayerMask linecastMask;
	public bool relocateOnHit = true;
	
	Vector3 prevPosition;
	Transform _trans;

	public Transform trans {
		get {
			if (_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}
	
	void Awake () {
		prevPosition = trans.position;
	}
	
	void LateUpdate () {
		RaycastHit hit;
		if (Physics.Linecast(prevPosition, trans.position, out hit, linecastMask.value)) {
			OnHit(hit);
		}
		prevPosition = trans.position;
	}

	void OnHit (RaycastHit hit) {
		if (relocateOnHit) {
			trans.position = hit.point;
		}
	}
}
