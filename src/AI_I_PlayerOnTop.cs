using UnityEngine;

/// <summary>
/// Sensor on a trigger collider over the head: true while the player is inside it.
/// </summary>
public class AI_I_PlayerOnTop : AI_Info
{
	public bool playerOnTop { get; private set; }

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "PlayerCharacter") playerOnTop = true;
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "PlayerCharacter") playerOnTop = false;
	}
}
