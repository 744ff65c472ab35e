using UnityEngine;

/// <summary>
/// Something the PlayableAreaManager keeps inside the playable areas.
/// </summary>
public interface IPlayableAreaMember {
	Transform trans { get; }
	void SetPosition(Vector3 pos);
	void SetForward(Vector3 fwd);
}
