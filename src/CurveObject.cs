/*
 * Holds an editable list of control points and lazily joins consecutive ones into Bezier segments
 * of one compounded curve. When circle is set, a final segment closes the curve back to the first
 * point. The built curve is cached until MarkDirty clears it, and each editing method calls
 * MarkDirty first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CurveObject : MonoBehaviour {
	public CurveControlPoint current { 
		get { 
			// An index of -1, or one past the list, yields null; the setter stores -1 for a point
			// not in the list.
			return _current >= 0 && _current < points.Count ? points[_current] : null; 
		} 
		set {
			_current = points.IndexOf(value);
		}
	}

	// private curve stuff
	private CompoundedCurve curveSequence;

	public bool circle;
	public List<CurveControlPoint> points = new List<CurveControlPoint>();
	public int _current = -1;
	public float handleScale = 1;

	/// <summary>
	/// Also true with fewer than two points, since GenerateCurve then returns null and the curve is
	/// rebuilt on every access.
	/// </summary>
	public bool dirty { get { return curveSequence == null; } }
	public ICurve curve {
		get {
			if (dirty) {
				curveSequence = GenerateCurve(points);
			}
			return curveSequence;
		}
	}

	public void MarkDirty() {
		curveSequence = null;
	}

	#region Meat and potatoes
	
	/// <summary>
	/// Creates a curve from two CurveControlPoint.
	/// Use this to (re)generate the curve if any points are added
	/// or the control points are changed.
	/// </summary>
	/// <param name="p1">First point.</param>
	/// <param name="p2">Second point.</param>
	ICurve CreateCurveFromPoints(CurveControlPoint p1, CurveControlPoint p2) {
		return new Bezier(p1.position, p1.outPoint, p2.inPoint, p2.position);
	}
	
	CompoundedCurve GenerateCurve(List<CurveControlPoint> controlPoints) {
		if (controlPoints.Count >= 2) {
			var comp = new CompoundedCurve();
			var start = controlPoints[0];
			for (int i = 1; i < controlPoints.Count; i++) {
				comp.Add(CreateCurveFromPoints(start, controlPoints[i]));
				start = controlPoints[i];
			}
			if (circle) {
				comp.Add(CreateCurveFromPoints(start, controlPoints[0]));
			}

			return comp;
		}

		return null;
	}
	
	/// <summary>
	/// Wrapping function.
	/// </summary>
	/// <returns>The wrapped value.</returns>
	/// <param name="val">The value.</param>
	/// <param name="max">Wrapping limit.</param>
	static int Cycle(int val, int max) {
		val %= max;
		// C# remainder keeps the sign of val, so Cycle(-1, 4) gives -1 and then 3; a max of 0
		// throws.
		if (val < 0) val = max + val;
		return val;
	}
	
	/// <summary>
	/// Gets the point...
	/// <br />
	/// Note that this 'cycles'.
	/// </summary>
	/// <returns>The CurveControlpoint at index, or null if (index outside range) and (not cycling).</returns>
	/// <param name="index">Index.</param>
	CurveControlPoint GetPointAtIndex(int index) {
		// The nested ifs return null only for an out-of-range index on an open curve; a circle
		// wraps it instead.
		if (index < 0 || index >= points.Count)
			if (!circle)
				return null;
		
		index = Cycle(index, points.Count);
		return points[index];
	}

	void UpdateTangents(int index) {
	}
	
	public void UpdateTangents(CurveControlPoint pt) {
	}
	
	void UpdateTangents(CurveControlPoint prev, CurveControlPoint mid, CurveControlPoint next) {
	}
	#endregion

	#region To be removed
	CurveControlPoint GetNewPoint(CurveControlPoint from) {
		if (from == null && points.Count > 0) {
			from = points[points.Count - 1];
		}
		Vector3 pos, tan;
		if (from == null) {
			pos = transform.position;
			tan = transform.forward;
		} else {
			// The new point sits 10 units along world forward from the given or last point, so its
			// tangent is world forward.
			pos = from.position + Vector3.forward * 10;
			tan = (pos - from.position).normalized;
		}
		return new CurveControlPoint(pos, tan);
	}
	
	public void AddAfter(CurveControlPoint cp) {
		MarkDirty();
		int index = points.IndexOf(cp);
		// A point not in the list falls back to the last index, so the new point is appended at
		// the end.
		if (index < 0)
			index = points.Count-1;
		index += 1;
		
		points.Insert(index, GetNewPoint(cp));
		UpdateTangents(index);
	}
	
	public void Center() {
		MarkDirty();
		Vector3 midPoint = Vector3.zero;
		foreach (var cp in points)
			midPoint += cp.position;
		midPoint /= points.Count;
		
		Vector3 offset = transform.position - midPoint;
		foreach (var cp in points)
			cp.position += offset;
	}
	
	public void Scale() {
		MarkDirty();
		// Bakes localScale into point positions and handle lengths, keeping each length's sign,
		// then resets the scale; e.g. scale (2,1,1), tangent (1,0,0) and ctrlOut 3 give ctrlOut 6.
		Vector3 scale = transform.localScale;
		
		foreach (var cp in points) {
			cp.position = Vector3.Scale(cp.position, scale);
			
			Vector3 inP = cp.tangentDirection * cp.ctrlIn;
			float sign = Mathf.Sign(cp.ctrlIn);
			inP = Vector3.Scale(inP, scale);
			cp.ctrlIn = sign*inP.magnitude;
			Vector3 outP = cp.tangentDirection * cp.ctrlOut;
			sign = Mathf.Sign(cp.ctrlOut);
			outP = Vector3.Scale(outP, scale);
			cp.ctrlOut = sign*outP.magnitude;
		}
		transform.localScale = Vector3.one;
	}

	public void Delete(CurveControlPoint cp) {
		MarkDirty();
		int index = points.IndexOf(cp);
		if (index < 0)
			return;
		points.RemoveAt(index);

		UpdateTangents(index);
	}
	#endregion

	#region GIZMOS
	private void OnDrawGizmosSelected() {
		if (curve == null)
			return;

		float steps = 200f;
		// Draws 200 straight pieces sampling the curve from 0 to 1 in steps of 0.005.
		for (float testPos = 0f; testPos < steps;  testPos++) {
			Gizmos.DrawLine(curve.Evaluate(testPos/steps), curve.Evaluate((testPos+1)/steps));
		}
	}
	#endregion
}
