using UnityEngine;

/// <summary>
/// Switches to the other mode: to the ground in pega mode, to the Pegasus otherwise.
/// </summary>
public class TriggeredPegaMode : TriggeredEvent {
	public TogglePegasusMode togglePega;
	public override void Trigger() {
		if(togglePega.GetMode() == TogglePegasusMode.GamePlayMode.pegaMode) {
			togglePega.DoSwithToGround();
		} else {
			togglePega.DoSwithToPega();
		}
	}
}
