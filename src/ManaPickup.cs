/*
 * Adds addMana of the Mana ammo type to any AmmoStorage under the entering object, then destroys
 * the pickup.
 */
using UnityEngine;

public class ManaPickup : TriggerAction
{
	public int addMana = 10;

	protected override void OnTrigger (Collider c)
	{
		AddMana (c.gameObject);
		Destroy (this.gameObject);
	}
	
	private void AddMana (GameObject go)
	{
		AmmoStorage c = go.GetComponentInChildren<AmmoStorage>();
		if (c != null)
			c.AddAmmo(AmmoType.Mana, addMana);
	}
}
