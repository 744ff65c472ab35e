using UnityEngine;

/// <summary>
/// Gizmo shapes built from lines: circles, rings, arcs and arrows in the XZ and XY planes.
/// </summary>
public static class GizmosUtils {
	const int segments = 32;

	static void DrawArc(Vector3 center, Vector3 from, Vector3 axis, float degrees) {
		int n = Mathf.Max(1, Mathf.CeilToInt(segments * Mathf.Abs(degrees) / 360f));
		Vector3 last = center + from;
		for (int i = 1; i <= n; i++) {
			Vector3 next = center + Quaternion.AngleAxis(degrees * i / n, axis) * from;
			Gizmos.DrawLine(last, next);
			last = next;
		}
	}

	public static void DrawCircleXZ(Vector3 center, float radius) {
		DrawArc(center, Vector3.forward * radius, Vector3.up, 360f);
	}

	public static void DrawCircleXY(Vector3 center, float radius) {
		DrawArc(center, Vector3.up * radius, Vector3.forward, 360f);
	}

	public static void DrawRingXZ(Vector3 center, float innerRadius, float outerRadius) {
		DrawCircleXZ(center, innerRadius);
		DrawCircleXZ(center, outerRadius);
	}

	/// <summary>
	/// An arc around center whose middle lies along middle; fraction is the part of a full circle
	/// it spans. Radii close it at both ends.
	/// </summary>
	public static void DrawArcXZ(Vector3 center, Vector3 middle, float fraction) {
		float half = fraction * 180f;
		Vector3 from = Quaternion.AngleAxis(-half, Vector3.up) * middle;
		Gizmos.DrawLine(center, center + from);
		Gizmos.DrawLine(center, center + Quaternion.AngleAxis(half, Vector3.up) * middle);
		DrawArc(center, from, Vector3.up, 2f * half);
	}

	static void DrawHead(Vector3 tip, Vector3 direction, Vector3 axis, float headSize) {
		Vector3 back = -direction.normalized * headSize;
		Gizmos.DrawLine(tip, tip + Quaternion.AngleAxis(30f, axis) * back);
		Gizmos.DrawLine(tip, tip + Quaternion.AngleAxis(-30f, axis) * back);
	}

	static void DrawArrow(Vector3 from, Vector3 direction, Vector3 axis, float headSize) {
		Gizmos.DrawLine(from, from + direction);
		DrawHead(from + direction, direction, axis, headSize);
	}

	public static void DrawArrowXZ(Vector3 from, Vector3 direction) {
		DrawArrow(from, direction, Vector3.up, direction.magnitude * 0.25f);
	}

	public static void DrawArrowXY(Vector3 from, Vector3 direction, float headSize) {
		DrawArrow(from, direction, Vector3.forward, headSize);
	}

	/// <summary>
	/// An arrow drawn in steps whose colour goes from startColor to endColor, its head in the
	/// plane across up.
	/// </summary>
	public static void DrawGradientArrow(Vector3 from, Vector3 direction, float headSize, float steps, Vector3 up, Color startColor, Color endColor) {
		int n = Mathf.Max(1, Mathf.RoundToInt(steps));
		for (int i = 0; i < n; i++) {
			Gizmos.color = Color.Lerp(startColor, endColor, (i + 0.5f) / n);
			Gizmos.DrawLine(from + direction * i / n, from + direction * (i + 1) / n);
		}
		DrawHead(from + direction, direction, up, headSize);
	}
}
