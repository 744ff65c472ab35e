/*
 * Keeps the smoulder emitters off at start. After burnTime seconds it turns the fire emitters off,
 * turns smoulder on, and unsubscribes and hides the managed light.
 */
using UnityEngine;
using System.Collections;

public class BurningTent : MonoBehaviour {
	public GameObject fireFx;
	public GameObject smoulderFx;
	public ManagedLight fireLight;
	public float burnTime = 0;
	
	// Use this for initialization
	void Start () {
		SwitchActivationFX(smoulderFx, false);
		StartCoroutine(WaitAndKillFire());
	}
	
	/// <summary>
	/// Sets emit on every legacy ParticleEmitter on fx and its children.
	/// </summary>
	void SwitchActivationFX(GameObject fx, bool value) {
		ParticleEmitter[] emitters = fx.GetComponentsInChildren<ParticleEmitter>();
		foreach(ParticleEmitter pe in emitters) {
			pe.emit = value;
		}
	}
		
	IEnumerator WaitAndKillFire() {
		yield return new WaitForSeconds(burnTime);
		SwitchActivationFX(fireFx, false);
		SwitchActivationFX(smoulderFx, true);
		fireLight.Unsubscribe();
		fireLight.Hide();
		yield return null;
	}
}
