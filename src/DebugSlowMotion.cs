/*
 * Each frame replaces this object's time modifier with timeScale clamped to 0–5.
 */
using UnityEngine;

public class DebugSlowMotion : MonoBehaviour
{
	public	float		timeScale = 1.0f;
	
	void Update()
	{
		TimeManager.RemoveTimeModifier( this );
		
		timeScale = Mathf.Clamp( timeScale, 0.0f, 5.0f );
		
		TimeManager.AddTimeModifier( this, timeScale );
	}
}
