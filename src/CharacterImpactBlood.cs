/*
 * Spawns a blood effect at a hit's impact point, shifted half a unit toward the main camera and
 * turned to face back along the impact vector, and keeps that shifted position for an editor
 * gizmo.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterImpactBlood : MonoBehaviour {
	
	public GameObject blood;
	public List<GameObject> splats;
	public GameObject bloodSplat;
	public LayerMask groundLayer;
	public Transform owner;
	
	Timer gizmoTimer;
	Vector3 lastPos;
	
	public void DoEffect(CombatImpactInfo impactInfo)
	{
		GameObject go = (GameObject) Instantiate(blood, impactInfo.impactPoint, Quaternion.identity);
		
		Transform goTrans = go.transform;
		Vector3 camToEffect = Camera.main.transform.position - goTrans.position;
		goTrans.position += camToEffect.normalized * 0.5f;
		
		Vector3 impactVector = impactInfo.impactVector;
		goTrans.forward = -impactVector; 
		
		// The gizmo circle is drawn for one second after each effect, after which OnDrawGizmos
		// returns early.
		gizmoTimer = new Timer(1f);
		lastPos = goTrans.position;
	}
	
	void OnDrawGizmos()
	{
		if (gizmoTimer.expired) {
			return;
		}
		GizmosUtils.DrawCircleXY(lastPos, 0.5f);
	}
	
}
