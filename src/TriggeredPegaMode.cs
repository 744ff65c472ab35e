using UnityEngine;

/// <summary>
/// Calls DoSwithToPega when the current mode is already PEGA, and DoSwithToGround otherwise.
/// </summary>
public class TriggeredPegaMode : TriggeredEvent {
	public TogglePegasusMode togglePega;
	public override void Trigger() {
		if(togglePega.GetMode() == TogglePegasusMode.GamePlayMode.pegaMode) {
			togglePega.DoSwithToPega();
		} else {
			togglePega.DoSwithToGround();
		}
	}
}
