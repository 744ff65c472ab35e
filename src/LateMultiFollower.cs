/// <summary>
/// A Follower that copies the pose in LateUpdate, after the target's animation has moved it.
/// </summary>
public class LateMultiFollower : Follower {
	protected override void Update() {
	}

	void LateUpdate() {
		CopyPose();
	}
}
