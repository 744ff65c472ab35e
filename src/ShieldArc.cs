/*
 * Follows parent's position each frame while one is set, and destroys itself lifeTime seconds
 * after starting.
 */
using UnityEngine;
using System.Collections;

public class ShieldArc : MonoBehaviour {

	public Transform parent;
	
	public float lifeTime = 1;
	
	void Start () {
		StartCoroutine(WaitAndDestroy());
	}
	
	void Update () {
		if(parent != null) {
			transform.position = parent.position;
		}
	}
	
	IEnumerator WaitAndDestroy() {
		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}
}
