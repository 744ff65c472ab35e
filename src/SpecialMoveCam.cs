using UnityEngine;

/// <summary>
/// Special attack shot: sits cameraDistance along cameraNormal from the player plus targetOffset
/// and looks at that point. A fieldOfView of 0 keeps the current one.
/// </summary>
public class SpecialMoveCam : CameraScript {
	public Vector3 cameraNormal = Vector3.right;
	public Vector3 targetOffset = Vector3.up * 2f;
	public float cameraDistance = 8f;
	public float fieldOfView;

	private Transform _player;
	private Transform player {
		get {
			if(_player == null) {
				GameObject go = GameObject.FindWithTag("PlayerCharacter");
				if(go != null)
					_player = go.transform;
			}
			return _player;
		}
	}

	public override void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 fwd, ref Vector3 up) {
		if(player == null)
			return;
		Vector3 focus = player.position + targetOffset;
		pos = focus + cameraNormal.normalized * cameraDistance;
		fwd = (focus - pos).normalized;
		up = Vector3.up;
	}

	public override void GetFieldOfView(ref float fov) {
		if(fieldOfView > 0f)
			fov = fieldOfView;
	}
}
