/*
 * Logs the graphics device ID and name once at startup.
 */
using UnityEngine;

public class CheckGraphicsCard : MonoBehaviour {

	void Start () {
		Debug.Log("GPU: " + SystemInfo.graphicsDeviceID + " (" + SystemInfo.graphicsDeviceName + ")");
	}
}
