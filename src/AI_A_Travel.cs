using UnityEngine;

public abstract class AI_A_Travel : AI_Action
{
	public abstract void MoveTo(Vector3 position);

	// This can be used to make the agent move without a target.
	public virtual void MoveAlong(Vector3 direction)
	{
		MoveTo(rootTransform.position + direction);
	}
}
