/*
 * While the object is selected in the editor, draws a sphere at its point and snaps it to
 * groundHeight above the first groundLayers hit below.
 */
using UnityEngine;

public class FlyingPosition : MonoBehaviour
{
	private	Transform	_trans;
	public	float		groundHeight	= 10f;
	
	public	LayerMask	groundLayers;

	Transform	trans {
		get {
			if(_trans==null) _trans = transform;
			return _trans;
		}
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		
		Gizmos.DrawSphere( trans.position, 1 );
		
		// This is taken before the snap, so the line and circle use the height from before the
		// move.
		Vector3 groundPos		= trans.position - Vector3.up * groundHeight;
		
		float extraHeight = 10;
		
		RaycastHit hit;
		// The ray starts 10 units above the object, so ground slightly above it is still found.
		if ( Physics.Raycast( trans.position + Vector3.up * extraHeight, -Vector3.up, out hit, Mathf.Infinity, groundLayers ) )
		{
			trans.position	= hit.point + Vector3.up * groundHeight;
		}
		
		Gizmos.DrawLine( trans.position, groundPos );
		GizmosUtils.DrawCircleXZ( groundPos, 1 );
	}
}
