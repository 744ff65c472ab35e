/*
 * Scales a legacy particle emitter's emission between a slow range and a fast range. It does this
 * each frame, based on the speed of referenceTransform as measured by a VelocityTracker.
 */
using UnityEngine;

public class EmitRelativeToVelocity : MonoBehaviour {
		
	ParticleEmitter _emi;
	
	public float slowSpeed;
	public float fastSpeed = 8f;

	public float slowMinEmission = 10f;
	public float slowMaxEmission = 20f;
	public float fastMinEmission = 30f;
	public float fastMaxEmission = 40f;
	
	VelocityTracker velo;
	public Transform referenceTransform;
	
	ParticleEmitter emi
	{
		get { 
			if(_emi == null) _emi = particleEmitter;
			return _emi;
		}
	}
	
	void Start()
	{
		// The tracker is created in Start, so referenceTransform must be assigned before then.
		velo = new VelocityTracker(referenceTransform);
	}
	
	void Update()
	{
		// Speed above slowSpeed over the speed range, clamped to 0..1, e.g. slowSpeed 0, fastSpeed 8,
		// speed 4 gives 0.5 and min emission 20.
		float t = (velo.velocity.magnitude - slowSpeed) / (fastSpeed-slowSpeed);
		// Clamping holds emission at the slow values below slowSpeed and at the fast values above
		// fastSpeed.
		t = Mathf.Clamp(t, 0f, 1f);
		
		emi.minEmission = Mathf.Lerp(slowMinEmission, fastMinEmission, t);
		emi.maxEmission = Mathf.Lerp(slowMaxEmission, fastMaxEmission, t);
		
	}
	
}
