/*
 * Adds addHealth to any CharacterStatus under the entering object, then destroys the pickup
 * whether or not one was found.
 */
using UnityEngine;

public class HealthPickup : TriggerAction
{
	public float addHealth = 10;

	protected override void OnTrigger (Collider c)
	{
		AddHealth (c.gameObject);
		Destroy (this.gameObject);
	}
	
	private void AddHealth (GameObject go)
	{
		CharacterStatus cs = go.GetComponentInChildren<CharacterStatus>();
		if (cs != null)
			cs.AddHealth(this.addHealth);
	}
}
