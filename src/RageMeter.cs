/*
 * Stores rage between 0 and maxRage and reports when it is full.
 */
using UnityEngine;

public class RageMeter : MonoBehaviour
{
	public float		maxRage			= 100;
	
	public float		rage			{ get; private set; }
	public bool			full			{ get; private set; }

	public void AddRage(float amount)
	{
		SetRage(rage + amount);
	}
	
	public void Reset()
	{
		SetRage(0);
	}	
	
	private void SetRage(float amount)
	{
		rage = amount;
		// Full is decided before clamping, so overshoot counts. For example, 90 plus 25 with
		// maxRage 100 sets full and stores 100; negative totals store 0.
		full = rage >= maxRage;
		rage = Mathf.Clamp(rage, 0, maxRage);	
	}
}
