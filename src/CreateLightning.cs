/*
 * Drives a lightning special move. It collects enemy conductors within attackRadius of the sword,
 * or spawns fake ones on the ground when none are in range. It then instantiates a LightningRod
 * and hands it the targets, damage, caster and effect objects. DoSpawnBolts later forwards to that
 * rod, so DoCreateLightning has to run first or the call does nothing. The camera calls come as a
 * pair: DoLightningCam registers a cutscene, slows time and cross-fades to the special camera with
 * the first preset, and DoSecondCam restores time, blends to the second preset over one second and
 * removes the cutscene. Scene objects are looked up lazily and cached in the private fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CreateLightning : MonoBehaviour {

	/// <summary>
	/// Camera presets. DoLightningCam reads index 0 and DoSecondCam blends from index 0 to index 1,
	/// so at least two entries are needed.
	/// </summary>
	public List<CamSettings> lightningCamPos;
	public GameObject lightning;
	public GameObject glow;
	public Transform sword;
	public ParticleEmitter electricity;

	/// <summary>
	/// Rod created by the latest DoCreateLightning; DoSpawnBolts acts on it.
	/// </summary>
	LightningRod lightningScript;
	
	/// <summary>
	/// Layers that the downward ray in SpawnFakeConductors can hit when it places fakes on the
	/// ground.
	/// </summary>
	public LayerMask groundLayerForFakes;
	
	CutsceneManager _cutsceneManager;
	SpecialMoveCam _specialCam;
	/// <summary>
	/// Parent of the current cast's fakes. CleanupFakes clears it so that a later cast gets a new
	/// one.
	/// </summary>
	Transform _fakeConductorRoot;
	GameObject _cameraSys;
	CameraControl _camControl;
	Combatant _caster;
	CombatantRegistration _registration;
	
	protected CutsceneManager cutsceneManager {
		get {
			return _cutsceneManager ?? 
				(_cutsceneManager = Hierarchy.GetComponentWithTag<CutsceneManager>());
		}
	}
	
	
	SpecialMoveCam specialCam
	{
		get {
		 
			if(_specialCam == null) _specialCam = cameraSys.GetComponent<SpecialMoveCam>();
			return _specialCam;
		}
	}
	
	/// <summary>
	/// Created on first use at this object's position, not at the sword.
	/// </summary>
	Transform fakeConductorRoot
	{
		get {
		 
			if(_fakeConductorRoot == null) {
				var ob = new GameObject("fakeConductorRoot");
				_fakeConductorRoot = ob.transform;
				_fakeConductorRoot.position = transform.position;
			}
			return _fakeConductorRoot;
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
		
	/// <summary>
	/// Nearest Combatant up the hierarchy. Its faction decides which force counts as enemies, and
	/// it is passed to the rod as the damage source.
	/// </summary>
	Combatant caster
	{
		get {
		
			if(_caster == null) {
				_caster = Hierarchy.GetComponentInParents<Combatant>(transform);
			}
			return _caster;
		}
	}
	
	
	CombatantRegistration registration {
		get
		{
			if (_registration == null) _registration = Hierarchy.GetComponentWithTag<CombatantRegistration>();
			return _registration;
		}
	}
	
	/// <summary>
	/// Compares squared distances to avoid a square root. With attackRadius 20 the limit is 400, so
	/// a conductor 15 away (225) is kept and one 21 away (441) is not. Only the first
	/// LightningConductor found under each enemy counts, and the returned list may be empty.
	/// </summary>
	List<LightningConductor> GetConductors()
	{
		var swordPos = sword.position;
		var nearby = registration.GetOpposingForce(caster.faction);
				
		var conductors = new List<LightningConductor>();
		var rad2 = attackRadius*attackRadius;
	
		foreach(Combatant comb in nearby)
		{		
			LightningConductor conductor = comb.GetComponentInChildren<LightningConductor>();
			if(conductor != null)
			{
				float dist2 = (conductor.position-swordPos).sqrMagnitude;			
				if(dist2<rad2) conductors.Add(conductor);
			}
		}
		return conductors;
	}

	/// <summary>
	/// Measured from the sword, not from this object.
	/// </summary>
	public float attackRadius = 20f;
	/// <summary>
	/// Copied into each new rod, so a change affects only later casts.
	/// </summary>
	public float damage = 30f;
	public void DoCreateLightning()
	{	
		var conductors = GetConductors();
		
		// Raise some fake conductors if no enemies are near.
		if(conductors.Count==0) conductors = SpawnFakeConductors();
		
		// And spawn the puff
		var boltOb = Instantiate(lightning, sword.position, transform.rotation) as GameObject;
		// The rod's Start does not run during Instantiate, so the fields assigned below are
		// already set when it checks targetConductors.
		lightningScript = boltOb.GetComponent<LightningRod>();

		lightningScript.targetConductors = conductors;
		lightningScript.parent = sword;
		lightningScript.electricity = electricity;
		lightningScript.glow = glow;
		lightningScript.damage = damage;
		lightningScript.caster = caster;
	}
		
	public int numberOfFakes = 5;
	public float fakeSpawnDistance = 15f;
	public float fakeCleanupTime = 2f;
	
	List<LightningConductor> SpawnFakeConductors()
	{
		List<LightningConductor> fakeConductors = new List<LightningConductor>();
		for(int i=0; i<numberOfFakes; i++)
		{
			// Takes a random direction, flattens it to the horizontal plane and scales it. Each
			// fake therefore sits fakeSpawnDistance from this object in a random horizontal
			// direction; with distance 15 it lands on a 15-unit circle.
			Vector3 spawnPos = UnityEngine.Random.onUnitSphere;
			spawnPos = Math.FlattenY(spawnPos).normalized;
			spawnPos *= fakeSpawnDistance;
			spawnPos+=transform.position;
			
			RaycastHit hit;
			// Casts down from 100 units above the point. If no ground on groundLayerForFakes is
			// hit, the fake stays at this object's height.
			if(Physics.Raycast(spawnPos + Vector3.up*100, -Vector3.up, out hit, Mathf.Infinity, groundLayerForFakes)) {
				spawnPos = hit.point;
			}
			
			var ob = new GameObject("fakeConductor_" + i);				
			var trans = ob.transform;
			trans.position = spawnPos;
			trans.parent = fakeConductorRoot;
			
			// Each fake carries only a LightningConductor, which gives the rod a point to aim at.
			LightningConductor fakeConductor = ob.AddComponent<LightningConductor>();

			fakeConductors.Add(fakeConductor);
		}
		// A cast's fakes share one root, so one delayed cleanup removes them after fakeCleanupTime.
		StartCoroutine("CleanupFakes");
		return fakeConductors;
	}
	
	IEnumerator CleanupFakes()
	{
		// The root is let go here, so the next fake spawn creates a fresh one via the getter.
		var root = fakeConductorRoot;
		_fakeConductorRoot = null;
		// Waits fakeCleanupTime, then destroys the root together with every fake beneath it.
		var timer = new Timer(fakeCleanupTime);
		while(timer) yield return null;
		
		Hierarchy.SafeDestroy(root.gameObject);
	}
		
	
	public void DoSpawnBolts()
	{
		// Does nothing before the first DoCreateLightning; otherwise acts on the most recent rod.
		if(lightningScript==null) return;
		lightningScript.DoSpawnBolts();
	}
	
	
	public void DoLightningCam()
	{
		cutsceneManager.AddCutscene(this);

		// Copies preset 0 into the special camera before the cross-fade, so the fade starts toward
		// that framing.
		specialCam.cameraNormal = lightningCamPos[0].cameraNormal;
		specialCam.targetOffset = lightningCamPos[0].targetOffset;
		specialCam.cameraDistance = lightningCamPos[0].cameraDistance;		
		specialCam.fieldOfView = lightningCamPos[0].fieldOfView;		
		
		// Keyed on this component so that DoSecondCam can remove the same modifier.
		TimeManager.AddTimeModifier(this, 0.5f);
		camControl.CrossFade(specialCam, 0.75f, 1);
	}
	
	public IEnumerator DoSecondCam()
	{	
		TimeManager.RemoveTimeModifier(this);
	
		
		Timer t = new Timer(1f);
		
		while(t)
		{
			// Each frame sets the camera to preset 0 blended toward preset 1 by the timer's
			// progress. Half a second in, the distance is midway between the two presets.
			specialCam.cameraNormal = Vector3.Lerp(lightningCamPos[0].cameraNormal, lightningCamPos[1].cameraNormal, t.progress);
			specialCam.targetOffset = Vector3.Lerp(lightningCamPos[0].targetOffset, lightningCamPos[1].targetOffset, t.progress);
			specialCam.cameraDistance = Mathf.Lerp(lightningCamPos[0].cameraDistance, lightningCamPos[1].cameraDistance, t.progress);		
			specialCam.fieldOfView = Mathf.Lerp(lightningCamPos[0].fieldOfView, lightningCamPos[1].fieldOfView, t.progress);		
			
			yield return null;			
		}

		// Waits one more frame after the blend before leaving the cutscene.
		yield return null;
		cutsceneManager.RemoveCutscene(this);
	}
	
	void EndLightningCam()
	{
		// Cross-fades with null in place of the special camera over 0.5 seconds.
		camControl.CrossFade(null, 0.5f, 1);
	}
	
	/// <summary>
	/// Serializable so presets can be edited in the inspector. Defaults are cameraNormal right,
	/// targetOffset 2 up, distance 8 and fieldOfView 0.
	/// </summary>
	[System.Serializable]
	public class CamSettings {
		public float fieldOfView;
		public Vector3 cameraNormal = Vector3.right;
		public Vector3 targetOffset = new Vector3(0, 2, 0);
		public float cameraDistance = 8;
	}

}
