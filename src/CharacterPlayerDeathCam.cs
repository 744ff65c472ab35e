/*
 * Each frame, places this camera behind and above the character's root along the action axis and
 * aims it at the root; LateUpdate runs after movement for the frame.
 */
using UnityEngine;

public class CharacterPlayerDeathCam : MonoBehaviour
{
	private ActionAxis _actionAxis;
	private ActionAxis actionAxis
	{
		get
		{
			if( _actionAxis == null )
			{
				_actionAxis = Hierarchy.GetComponentWithTag<ActionAxis>();
			}
			return _actionAxis;
		}
	}
	public Transform rootTransform;
	private Transform _trans;
	private Transform trans
	{
		get
		{
			if( _trans == null )
			{
				_trans = transform;
			}
			return _trans;
		}
	}
	public Transform highPosition;

	public float targetDistance = 1f;
	public float targetHeight = 3f;

	private void LateUpdate()
	{
		// With the defaults, a root at the origin and an axis facing +Z put the camera at (0,3,-1)
		// and highPosition at (0,6,-1).
		trans.position = rootTransform.position - actionAxis.forward * targetDistance + Vector3.up * targetHeight;
		trans.forward = rootTransform.position - trans.position;
		highPosition.position = trans.position + Vector3.up * 3f;
	}
}
