/*
 * A straight segment as an ICurve: parameter 0 to 1 runs linearly from origin to destination, and
 * length is cached and recomputed only after an endpoint changes.
 */
using UnityEngine;

public class Line : ICurve {

	private Vector3 _origin;
	private Vector3 _destination;
	private float _length;
	private bool lengthDirty;

	public Line(Vector3 org, Vector3 dest) {
		origin = org;
		destination = dest;
	}

	public Vector3 origin {
		get {
			return _origin;
		}
		set {
			_origin = value;
			lengthDirty = true;
		}
	}
	
	public Vector3 destination {
		get {
			return _destination;
		}
		set {
			_destination = value;
			lengthDirty = true;
		}
	}

	public float length {
		get {
			if (lengthDirty) {
				_length = (destination - origin).magnitude;
				lengthDirty = false;
			}
			return _length;
		}
	}

	public Vector3 Evaluate(float time) {
		return origin + (destination - origin) * time;
	}

	public Vector3 Derivative(float time) {
		return destination - origin;
	}

	public float Reparameterize(float s, int iterations) {
		return s;
	}

	public Vector3 ClosestPointOnCurve(Vector3 v, int iterations, out float time) {

		// Projects v onto the segment: origin (0,0,0), destination (10,0,0) and v (15,3,0) give
		// time 1.5, returned unclamped, while the returned point is clamped to (10,0,0).
		time = - Vector3.Dot(origin - v, destination - origin) / (length * length);
		return origin + (destination - origin) * Mathf.Clamp01(time);
	}

	public Vector3 ClosestPointOnCurveBinary(Vector3 v, int iterations, out float time) {
		return ClosestPointOnCurve(v, iterations, out time);
	}
	
	public Vector3 MoveOverCurve(float currentTime, ref float distance, int iterations, out float time) {
		float deltaTime = distance / length;
		float endTime = Mathf.Clamp01(currentTime + deltaTime);
		// Leftover is the part of the step past an end: length 10, time 0.8 and distance 5 give
		// end 1 and leftover 0.3, so distance becomes 2, the amount actually moved.
		float leftOver = currentTime + deltaTime - endTime;
		
		distance = distance - leftOver * length;
		
		time =  endTime;
		return Evaluate(endTime);
	}
	
	public Bounds Boundingbox(int iterations) {
		var bound = Bezier.GetEmptyBox();
		bound.Encapsulate(origin);
		bound.Encapsulate(destination);
		return bound;
	}

	public ICurve Flipped() {
		return new Line(destination, origin);
	}

	public static Vector3 ClosestPointOnLineSegment(Vector3 v, Vector3 origin, Vector3 destination, out float time) {
		
		// Same projection as ClosestPointOnCurve, with the squared length computed directly
		// instead of from the cache.
		float lengthSq = (origin-destination).sqrMagnitude;
		time = - Vector3.Dot(origin - v, destination - origin) / lengthSq;
		return origin + (destination - origin) * Mathf.Clamp01(time);
	}
}
