/*
 * One curve point: inPoint and outPoint lie at signed offsets ctrlIn and ctrlOut along a shared
 * unit tangent.
 */
using System;
using UnityEngine;

[Serializable]
public class CurveControlPoint {
	public Vector3 position;
	public Vector3 tangentDirection; // normalized direction vector
	public float ctrlIn = -1;
	public float ctrlOut = 1;
	
	public CurveControlPoint(Vector3 pos, Vector3 tangent) {
		position = pos;
		tangentDirection = tangent;
	}
	
	public Vector3 inPoint {
		get { 
			return position + ctrlIn * tangentDirection;
		}
		// Setting a handle re-aims the shared tangent, which turns the other handle too: at the
		// origin, inPoint (-2,0,0) gives tangent (1,0,0) and ctrlIn -2.
		set {
			Vector3 v = position - value;
			float dist = v.magnitude;
			if(dist > 0) {
				tangentDirection = v/dist;
				ctrlIn = -dist;
			}
		}
	}
	public Vector3 outPoint {
		get {
			return position + ctrlOut * tangentDirection;
		}
		set {
			Vector3 v = value - position;
			float dist = v.magnitude;
			if(dist > 0) {
				tangentDirection = v/dist;
				ctrlOut = dist;
			}
		}
	}
}
