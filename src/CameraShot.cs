using UnityEngine;

/// <summary>
/// One shot of a CameraPanSequence: which script, on which layer, how long and how it is cut to.
/// </summary>
[System.Serializable]
public class CameraShot {
	public enum CutType {
		hardCut,
		crossCut
	}

	public CameraScript cameraScript;
	public float shotDuration = 3f;
	public float cutDuration = 1f;
	public CutType cutType = CutType.crossCut;
	public int layer;
	public EasingType easingType;

	/// <summary>
	/// A skipped shot stops moving where it is; the sequence goes on to the next shot.
	/// </summary>
	public void OnSkip() {
		cameraScript.StopMoving();
	}
}
