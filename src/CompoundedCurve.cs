using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Curves joined end to end into one; the parameter is shared out by the curves' lengths.
/// </summary>
public class CompoundedCurve : ICurve {
	private List<ICurve> curves = new List<ICurve>();

	public void Add(ICurve c) {
		curves.Add(c);
	}

	public float length {
		get {
			float l = 0f;
			foreach (ICurve c in curves)
				l += c.length;
			return l;
		}
	}

	public Vector3 Evaluate(float t) {
		float d = Mathf.Clamp01(t) * length;
		for (int i = 0; i < curves.Count; i++) {
			ICurve c = curves[i];
			if (d <= c.length || i == curves.Count - 1)
				return c.Evaluate(c.length > 0f ? Mathf.Clamp01(d / c.length) : 0f);
			d -= c.length;
		}
		return Vector3.zero;
	}
}
