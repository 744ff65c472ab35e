/*
 * Sets the scene's ambient light colour to ambientVal once at startup.
 */
using UnityEngine;

public class AmbientAdjustment : MonoBehaviour {
	public Color ambientVal;
	
	void Start () {
		RenderSettings.ambientLight = ambientVal;
	}
}
