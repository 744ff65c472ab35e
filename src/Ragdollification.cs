/*
 * Kills the character with crushing damage and replaces it with an aligned ragdoll.
 */
using UnityEngine;
using System.Collections;

public class Ragdollification : MonoBehaviour {
	public GameObject ragdoll;
	
	private bool used = false;
	private CharacterStatus status;
	
	void Start () {
		status = GetComponent<CharacterStatus>();
	}
	
	Coroutine Ragdollify() {
		// The used flag makes repeat calls return null instead of starting a second ragdoll.
		if(!used) {
			used = true;
			return StartCoroutine("RagImpl");
		}
		return null;
	}
	
	IEnumerator RagImpl() {
		// Damage comes first, the ragdoll is built after the end-of-frame wait, and the
		// character's renderers are hidden only once that finishes.
		status.DoHarm(new DamageInfo(DamageType.environmental_crushing, 500, null));
		yield return new WaitForEndOfFrame();
		
		yield return Ragdoll.CreateAlignedRagdoll(gameObject, ragdoll, transform.parent, new RagdollReturner());
		
		foreach(Renderer rennie in GetComponentsInChildren<Renderer>()) {
			rennie.enabled = false;
		}
	}
}
