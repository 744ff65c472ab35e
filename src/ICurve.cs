using UnityEngine;

/// <summary>
/// A curve in space, evaluated over the parameter 0..1.
/// </summary>
public interface ICurve {
	float length { get; }
	Vector3 Evaluate(float t);
}
