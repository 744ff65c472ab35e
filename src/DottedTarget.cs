/*
 * Serializable holder pairing a Transform with a float, both set by the constructor.
 */
using UnityEngine;

[System.Serializable]
public class DottedTarget {

	public Transform transform;
	public float dot;
	
	public DottedTarget (Transform transform, float dot) {
		this.transform = transform;
		this.dot = dot;
	}
}
