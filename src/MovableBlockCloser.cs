/*
 * Forces an animation into its closed pose. CloseOff enables the named clip on layer 100, above
 * ordinary layers, blends it to full weight and sets its speed to zero so it holds.
 */
using UnityEngine;

/// <summary>
///  Cierra un bloque que necesita un interruptor
/// </summary>
public class MovableBlockCloser : MonoBehaviour {
	
	AnimationScript _animScript;
	[SerializeField]
	public string closedAnimationName = "Down";
	
	
	AnimationScript animScript {
		get {
			_animScript = _animScript ?? GetComponentInChildren<AnimationScript>();
			return _animScript;
		}
	}
	
	public void CloseOff () {
		var anim = GetComponentInChildren<Animation>();
		var animState = anim[closedAnimationName];
		animState.enabled = true;
		animState.layer = 100;
		anim.Blend(closedAnimationName, 1);
		animState.normalizedSpeed = 0;
	}
	
}
