using UnityEngine;

/// <summary>
/// Spins continuously at the given degrees per second on each axis.
/// </summary>
public class Rotate : MonoBehaviour {
	
	public float X_Rot;
	public float Y_Rot;
	public float Z_Rot;
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(X_Rot * Time.deltaTime, Y_Rot * Time.deltaTime, Z_Rot * Time.deltaTime);
	}
}
