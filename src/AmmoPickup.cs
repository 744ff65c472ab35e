/*
 * When triggered through TriggerAction, finds an AmmoStorage under the entering collider, adds
 * each configured ammo type and amount to it, then destroys the pickup.
 */
using System;
using UnityEngine;

public class AmmoPickup : TriggerAction
{
	[Serializable]
	public class AmmoAmout
	{
		public AmmoType ammoType;
		public int amount;
	}
	
	public AmmoAmout[] giveAmmo = new AmmoAmout[0];
	
	protected override void OnTrigger(Collider c)
	{
		AmmoStorage a = c.GetComponentInChildren<AmmoStorage>();
		AddAmmo(a);
		Destroy (gameObject);
	}
	
	private void AddAmmo (AmmoStorage storage)
	{
		foreach (AmmoAmout a in this.giveAmmo)
		{
			storage.AddAmmo (a.ammoType, a.amount);
		}
	}
}
