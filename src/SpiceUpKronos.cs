/*
 * At startup, multiplies the normalized speed of each named animation state on kronos's first
 * child Animation. With the default 10, a speed of 0.5 becomes 5.
 */
using UnityEngine;

public class SpiceUpKronos : MonoBehaviour {

	public GameObject kronos;
	
	public string[] animations;
	public float animationSpeedMultiplier = 10;
	
	void Start () {
		Animation animation = kronos.GetComponentInChildren<Animation>();
		
		foreach(string animationName in animations) {
			AnimationState runState = animation[animationName];
			
			runState.normalizedSpeed *= animationSpeedMultiplier;	
		}
	}
}
