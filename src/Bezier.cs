using UnityEngine;

/// <summary>
/// Cubic Bezier segment in 3-D from p0 to p3 with the handles p1 and p2. Its length is measured
/// at construction over bezierLengthPrecision straight pieces (0 skips it).
/// </summary>
public class Bezier : ICurve {
	public static float bezierLengthPrecision = 100f;

	private Vector3 p0;
	private Vector3 p1;
	private Vector3 p2;
	private Vector3 p3;
	private float _length;

	public Bezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3) {
		this.p0 = p0;
		this.p1 = p1;
		this.p2 = p2;
		this.p3 = p3;

		int steps = (int)bezierLengthPrecision;
		Vector3 last = p0;
		for (int i = 1; i <= steps; i++) {
			Vector3 p = Evaluate((float)i / steps);
			_length += (p - last).magnitude;
			last = p;
		}
	}

	public float length {
		get {
			return _length;
		}
	}

	public Vector3 Evaluate(float t) {
		float u = 1f - t;
		return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
	}

	/// <summary>
	/// A box that the first Encapsulate turns into that point.
	/// </summary>
	public static Bounds GetEmptyBox() {
		return new Bounds(Vector3.zero, Vector3.one * float.NegativeInfinity);
	}
}
