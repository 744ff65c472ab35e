/*
 * Raises a ground segment and drops it back. DoMove snaps it to 0.2 below the ground beneath it,
 * eases it up by maxHeight over upTime, and eases it back down over downTime.
 */
using System.Collections;
using UnityEngine;

public class Segment : MonoBehaviour
{
	public Vector3 startPos;
	public LayerMask groundLayer;
	public float upTime = 0.2f;
	public float downTime = 0.4f;

	void Awake()
	{
	}

	void SetStartPos()
	{
		RaycastHit hit;
		var transform = this.transform;
		// Casts down 100 units from 90 above, so ground up to 10 units below the segment is found.
		// On a miss, startPos keeps its previous value and the segment is not moved.
		if (Physics.Raycast(transform.position + (Vector3.up * 90), -Vector3.up, out hit, 100, groundLayer.value)) 
		{
			startPos = transform.position;
			startPos.y = (hit.point.y - 0.2f);
	
			transform.position = startPos;
		}
	}

	public void DoMove(float maxHeight)
	{
		SetStartPos();		
		StartCoroutine(Move(maxHeight));		
	}
			
	IEnumerator Move(float maxHeight)
	{
		Transform trans = transform;
		// The peak is measured from startPos, not from the current position.
		Vector3 endPos = new Vector3(startPos.x, startPos.y+maxHeight, startPos.z); 

		Timer t = new Timer(upTime);
		
		while(t) 
		{
			trans.position = Vector3.Lerp(startPos, endPos, EasingFunction.easeOut.Ease(t.progress));
			yield return null;
		}
		
		// Snaps to each end so that a last partial frame does not leave the segment short.
		trans.position = endPos;
		
		t = new Timer(downTime);
		
		while(t) 
		{
			trans.position = Vector3.Lerp(endPos, startPos, EasingFunction.easeOut.Ease(t.progress));
			
			yield return null;
		}
		
		trans.position = startPos;
		
		yield return null;
	}

}
