/*
 * On trigger, fades the named HUD layer to targetAlpha over 0.2, using the HUDLayers found once on
 * the object tagged HUD.
 */
using UnityEngine;

public class TriggerHudFade : TriggeredEvent {

	HUDLayers _hudLayers;
	public string targetLayer = string.Empty;
	public float targetAlpha = 1f;
	protected HUDLayers hudLayers {
		get {
			return _hudLayers ?? (_hudLayers = Hierarchy.GetComponentWithTag<HUDLayers>("HUD"));
		}
	}
	
	public override void Trigger () {
		ChangeAlpha(targetAlpha);
	}


 
	void ChangeAlpha(float targAlpha) {
		hudLayers.FadeLayer(targetLayer, targAlpha, 0.2f);
	}
}
