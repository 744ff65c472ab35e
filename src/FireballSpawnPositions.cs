/*
 * Returns a random point inside a sphere of radius randomRadius around this object; a radius of 0
 * returns the position itself.
 */
using UnityEngine;

public class FireballSpawnPositions : MonoBehaviour
{
	public 	float		randomRadius = 1;
	
	private	Transform	_trans;
	private	Transform	trans {
		get {
			if(_trans==null) _trans = GetComponent<Transform>();
			return _trans;
		}
	}
	
	public	Vector3	GetPosition()
	{
		Vector3 randPos = Random.insideUnitSphere * randomRadius;
		return trans.position + randPos;
	}
}
