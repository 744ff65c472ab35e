/*
 * Grants a timed shield. While active, Modify marks each incoming DamageInfo as ignored, and for
 * the same duration the attack collider is made lethal. DoCreateForceField drops a lightning arc
 * 20 units above the sword for 0.2 seconds, adds an impact effect and camera shake, and starts the
 * shield. DoForceFieldCam slows time and cross-fades to the first preset, and
 * DoSecondForceFieldCam restores time and blends to the second preset over 0.7 seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ForceField : DamageModifier
{
	
	public CombatAttackColliderDoT attackCollider;
	public GameObject lightning;
	public float duration = 10f;
	
	public Transform swordPos;
	public GameObject shield;
	public GameObject impactEffect;
	bool active;
	
	/// <summary>
	/// Indices 0 and 1 are read, so at least two presets are needed.
	/// </summary>
	public List<CamSettings> forcefieldCamPos;
	SpecialMoveCam _specialCam;
	
	GameObject _cameraSys;
	CameraControl _camControl;
			
	SpecialMoveCam specialCam
	{
		get{
			if(_specialCam == null) _specialCam = cameraSys.GetComponent<SpecialMoveCam>();
			return _specialCam;
		}
	}
	
	GameObject cameraSys
	{
		get {
			if (_cameraSys == null) _cameraSys = GameObject.FindWithTag("CameraSystem");
			return _cameraSys;
		}
	}
	
	public CameraControl camControl {
		get
		{
			if (_camControl == null) _camControl = cameraSys.GetComponentInChildren<CameraControl>();
			return _camControl;
		}
	}
	
	
	public override 
	DamageInfo Modify(DamageInfo info)
	{
		// Only the result is changed; the amount and the other fields pass through as they are.
		if (active) info.damageResult = DamageResult.Ignored;
		return info;
	}

	public void DoCreateForceField()
	{
		StartCoroutine(CreateArc());
		StartCoroutine(DoShield());		
	}

	IEnumerator CreateArc()
	{	
		// The arc is spawned 20 units straight above the sword and removed after 0.2 seconds.
		Vector3 lightningPos = new Vector3(swordPos.position.x, swordPos.position.y+20, swordPos.position.z);
		var arc = Instantiate(lightning, lightningPos, transform.rotation) as GameObject;
		Instantiate(impactEffect, swordPos.position, transform.rotation);
		
		CameraShaker camShake = cameraSys.GetComponent("CameraShaker") as CameraShaker;
		
		camShake.Shake(0.1f, 20, 0.4f);
	
		yield return new WaitForSeconds(0.2f);
		
		Destroy(arc);
	}
	
	
	public IEnumerator DoShield()
	{
		// If this runs twice at once, the first run to finish sets active to false and makes the
		// collider unlethal.
		active = true;
		attackCollider.SetLethal();
	
		var shieldOb = Instantiate(shield, transform.position, transform.rotation) as GameObject;
		Shield shld = shieldOb.GetComponent<Shield>();
		
		// The shield follows this transform and is ended through DoEnd after duration.
		shld.parent = transform;
		
		yield return new WaitForSeconds(duration);
		shld.DoEnd();
		active = false;
		attackCollider.SetUnlethal();
	}
	
	public void DoForceFieldCam()
	{
		TimeManager.AddTimeModifier(this, 0.5f);
		
		specialCam.cameraNormal = forcefieldCamPos[0].cameraNormal;
		specialCam.targetOffset = forcefieldCamPos[0].targetOffset;
		specialCam.cameraDistance = forcefieldCamPos[0].cameraDistance;		
		specialCam.fieldOfView = forcefieldCamPos[0].fieldOfView;		
		
		camControl.CrossFade(specialCam, 0.75f, 1);
	}
	
	
	public IEnumerator DoSecondForceFieldCam()
	{	
		// Removes the slow-motion that DoForceFieldCam set under the same key.
		TimeManager.RemoveTimeModifier(this);
					
		Timer t = new Timer(0.7f);
		
		while(t)
		{
			// Blends each setting from preset 0 to preset 1 by the timer's progress over 0.7
			// seconds.
			specialCam.cameraNormal = Vector3.Lerp(forcefieldCamPos[0].cameraNormal, forcefieldCamPos[1].cameraNormal, t.progress);
			specialCam.targetOffset = Vector3.Lerp(forcefieldCamPos[0].targetOffset, forcefieldCamPos[1].targetOffset, t.progress);
			specialCam.cameraDistance = Mathf.Lerp(forcefieldCamPos[0].cameraDistance, forcefieldCamPos[1].cameraDistance, t.progress);		
			specialCam.fieldOfView = Mathf.Lerp(forcefieldCamPos[0].fieldOfView, forcefieldCamPos[1].fieldOfView, t.progress);		
			
			yield return null;			
		}
		
	}
	
	void EndForceFieldCam()
	{
		// Cross-fades with null over one second.
		camControl.CrossFade(null, 1f, 1);
	}
	
	[System.Serializable]
	public class CamSettings {
		public float fieldOfView;
		public Vector3 cameraNormal = Vector3.right;
		public Vector3 targetOffset = Vector3.up*2;
		public float cameraDistance = 8;
	}
}
