using UnityEngine;

/// <summary>
/// Vector helpers. Global, so it wins over System.Math in files with "using System;".
/// </summary>
public static class Math {
	public static Vector3 FlattenY(Vector3 v) {
		return new Vector3(v.x, 0f, v.z);
	}

	public static Vector3 FlattenZ(Vector3 v) {
		return new Vector3(v.x, v.y, 0f);
	}

	public static Vector2 ClampVector(Vector2 v, float max) {
		return Vector2.ClampMagnitude(v, max);
	}

	public static Vector3 ClampVector(Vector3 v, float max) {
		return Vector3.ClampMagnitude(v, max);
	}

	public static Vector3 Average(Vector3 a, Vector3 b) {
		return (a + b) * 0.5f;
	}

	/// <summary>
	/// The part of v that lies in the plane.
	/// </summary>
	public static Vector3 PlaneProjectVector(Plane plane, Vector3 v) {
		return v - plane.normal * Vector3.Dot(v, plane.normal);
	}

	/// <summary>
	/// Where a shot fired now at shotSpeed meets a target moving at constant velocity; the
	/// target's current position when it cannot be caught.
	/// </summary>
	public static Vector3 FirstOrderIntercept(Vector3 shooterPosition, Vector3 shooterVelocity, float shotSpeed, Vector3 targetPosition, Vector3 targetVelocity) {
		Vector3 p = targetPosition - shooterPosition;
		Vector3 v = targetVelocity - shooterVelocity;
		// |p + v t| = shotSpeed t, solved for the smallest t >= 0.
		float a = Vector3.Dot(v, v) - shotSpeed * shotSpeed;
		float b = 2f * Vector3.Dot(p, v);
		float c = Vector3.Dot(p, p);
		float t = 0f;
		if (Mathf.Abs(a) < 0.001f) {
			if (b != 0f) t = Mathf.Max(-c / b, 0f);
		} else {
			float d = b * b - 4f * a * c;
			if (d >= 0f) {
				float s = (float)System.Math.Sqrt(d);
				float t1 = (-b + s) / (2f * a);
				float t2 = (-b - s) / (2f * a);
				t = t1 > 0f && t2 > 0f ? Mathf.Min(t1, t2) : Mathf.Max(Mathf.Max(t1, t2), 0f);
			}
		}
		return targetPosition + v * t;
	}

	public static Vector3 RotateVectorAroundPoint(Vector3 v, Vector3 point, Quaternion rotation) {
		return point + rotation * (v - point);
	}

	public static Vector2 Center(Rect r) {
		return new Vector2(r.x + r.width * 0.5f, r.y + r.height * 0.5f);
	}
}
