/*
 * Marks a point that lightning can target. It exposes its world position through a cached
 * Transform and draws a small cyan sphere in the editor.
 */
using UnityEngine;

public class LightningConductor : MonoBehaviour {

	Transform _trans;
	
	public Transform cachedTransform
	{
		get {
			if(_trans==null) _trans = transform;
			return _trans;
		}
	}
	
	public Vector3 position {
		get {
			return cachedTransform.position;
		}
	}
	
	void OnDrawGizmos() {		
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(cachedTransform.position, 0.05f);
	}
	
}
