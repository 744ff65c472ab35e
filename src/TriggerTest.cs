/*
 * Logs enter and exit for any trigger contact, for debugging.
 */
using UnityEngine;

public class TriggerTest : MonoBehaviour
{
	void OnTriggerEnter ()
	{
		Debug.Log ("enter");
	}

	void OnTriggerExit ()
	{
		Debug.Log ("exit");
	}
}
