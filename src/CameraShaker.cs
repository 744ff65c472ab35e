using UnityEngine;

/// <summary>
/// Additive camera script (CameraControl.defaultAdditiveScript) that shakes the camera sideways
/// and up, within an amplitude that dies down to nothing over the shake's duration.
/// </summary>
public class CameraShaker : AdditiveCameraScript {
	private float amplitude;
	private float frequency;
	private Timer timer;

	private int swing = -1;
	private Vector2 from;
	private Vector2 to;

	public void Shake(float power) {
		Shake(power, 20, 0.25f);
	}

	/// <summary>
	/// frequency is the number of new shake directions per second. A weaker shake does not cut a
	/// stronger one short.
	/// </summary>
	public void Shake(float power, float frequency, float duration) {
		if(timer && power < amplitude * (1f - timer.progress))
			return;
		amplitude = power;
		this.frequency = frequency;
		timer = new Timer(duration);
		swing = -1;
		to = Vector2.zero;
	}

	public override void GetPositionOffset(ref Vector3 offset, Vector3 fwd, Vector3 up) {
		if(!timer)
			return;
		float t = timer.time * frequency;
		if((int)t != swing) {
			swing = (int)t;
			from = to;
			to = Random.insideUnitCircle;
		}
		Vector2 d = Vector2.Lerp(from, to, t - swing) * amplitude * (1f - timer.progress);
		Vector3 right = Vector3.Cross(up, fwd).normalized;
		offset += right * d.x + up.normalized * d.y;
	}
}
