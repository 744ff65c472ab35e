/*
 * Runs an earthquake special move: it spawns the quake prefab, gives its damager this caster, and
 * drives the cutscene camera around it. DoSpecialCam registers a cutscene, adds a 0.5 time
 * modifier and crossfades to the special camera at the first preset. DoSecondQuakeCam blends to
 * the second preset and pulls the camera back. DoQuake ends the camera work once the quake's
 * Quaker is ready. The spawner passes itself as the key each time it adds or removes its cutscene
 * and time modifier.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EarthQuakeSpawner : MonoBehaviour
{
	public List<CamSettings> earthQuakeCamPos;	
	
	public GameObject quakeObj;
	
	private SpecialMoveCam _specialCam;
	private SpecialMoveCam specialCam
	{
		get
		{
			if (_specialCam == null)
			{
				_specialCam = camControl.GetComponent<SpecialMoveCam>();
			}
			return _specialCam;
		}
	}
	
	private CameraControl _camControl;
	
	public CameraControl camControl
	{
		get
		{
			if (_camControl == null)
			{
				_camControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraSystem");
			}
			return _camControl;
		}
	}
	
	private Combatant _caster;
	private Combatant caster
	{
		get
		{
			if (_caster == null)
			{
				_caster = Hierarchy.GetComponentInParents<Combatant>(transform);
			}
			return _caster;
		}
	}

	private CombatantRegistration _registration;
	private CombatantRegistration registration
	{
		get
		{
			if (_registration == null)
			{
				_registration = Hierarchy.GetComponentWithTag<CombatantRegistration>();
			}
			return _registration;
		}
	}

	private CutsceneManager _cutsceneManager;

	protected CutsceneManager cutsceneManager
	{
		get
		{
			return _cutsceneManager ?? (_cutsceneManager = Hierarchy.GetComponentWithTag<CutsceneManager>());
		}
	}

	public void DoQuake()
	{
		StartCoroutine("DoQuakeAndWaitForShake");
	}
	
	private IEnumerator DoQuakeAndWaitForShake()
	{
		GameObject go = (GameObject)Instantiate(quakeObj, transform.position, transform.rotation);
		
		Quaker quakkie = go.GetComponentInChildren<Quaker>();

		EarthQuakeDamager damager = go.GetComponentInChildren<EarthQuakeDamager>();

		damager.caster = caster;
		
		// The camera goes back to the main script, and the time and cutscene state is cleared,
		// only after whatever the Quaker's ready routine yields has finished.
		yield return quakkie.WaitUntilReady();
		
		EndSpecialCam();
	}

	public void DoSpecialCam()
	{
		cutsceneManager.AddCutscene(this);

		// Only the first preset is used here, so the list needs at least one entry, and two for
		// the second camera step.
		specialCam.cameraNormal = earthQuakeCamPos[0].cameraNormal;
		specialCam.targetOffset = earthQuakeCamPos[0].targetOffset;
		specialCam.cameraDistance = earthQuakeCamPos[0].cameraDistance;
		specialCam.fieldOfView = earthQuakeCamPos[0].fieldOfView;

		TimeManager.AddTimeModifier(this, 0.5f);

		camControl.CrossFade(specialCam, 1f);
	}

	public void DoSecondQuakeCam()
	{
		StartCoroutine(SecondQuakeCam());
	}

	private IEnumerator SecondQuakeCam()
	{
		// Time runs unmodified during the quick 0.05 second blend and the pull-back, and the 0.5
		// modifier is put back at the end.
		TimeManager.RemoveTimeModifier(this);

		Timer t = new Timer(0.05f);

		while (t)
		{
			specialCam.cameraNormal = Vector3.Lerp(earthQuakeCamPos[0].cameraNormal, earthQuakeCamPos[1].cameraNormal, t.progress);
			specialCam.targetOffset = Vector3.Lerp(earthQuakeCamPos[0].targetOffset, earthQuakeCamPos[1].targetOffset, t.progress);
			specialCam.cameraDistance = Mathf.Lerp(earthQuakeCamPos[0].cameraDistance, earthQuakeCamPos[1].cameraDistance, t.progress);
			specialCam.fieldOfView = Mathf.Lerp(earthQuakeCamPos[0].fieldOfView, earthQuakeCamPos[1].fieldOfView, t.progress);

			yield return null;
		}
		
		t = new Timer(0.2f);
		
		while (t)
		{
			// Doubles the second preset's distance over 0.2 seconds, so a distance of 8 grows to
			// 16 and gives a pull-back after the cut.
			specialCam.cameraDistance = Mathf.Lerp(earthQuakeCamPos[1].cameraDistance, (earthQuakeCamPos[1].cameraDistance * 2), t.progress);

			yield return null;
		}

		TimeManager.AddTimeModifier(this, 0.5f);
	}

	
	private void EndSpecialCam()
	{
		TimeManager.RemoveTimeModifier(this);

		cutsceneManager.RemoveCutscene(this);

		camControl.CrossFade(camControl.mainScript, 0.7f);
	}

	[System.Serializable]
	public class CamSettings
	{
		public Vector3 cameraNormal = Vector3.right;
		public Vector3 targetOffset = Vector3.up * 2f;
		public float cameraDistance = 8f;
		/// <summary>
		/// This has no default, so it stays 0 unless set in the inspector, and 0 is then copied to
		/// the special camera.
		/// </summary>
		public float fieldOfView;
	}
}
