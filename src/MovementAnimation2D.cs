/*
 * Each frame it reads the horizontal speed from a local-space velocity tracker, sets the idle,
 * walk and run blend weights, and then syncs the movement layer. Below walkThreshold only idle
 * plays; above it, walk and run are mixed linearly.
 */
using UnityEngine;

public class MovementAnimation2D : MonoBehaviour
{
	public Animation				animations;
	public string					idleAnimation;
	public string					walkAnimation;
	public string					runAnimation;
	public string					jumpUpAnimation;
	public string					fallDownAnimation;
	public int						movementAnimationLayer		= 1;
	public float					walkThreshold				= 0.1f;
	public float					runThreshold				= 2;

	private GroundedChecker 		grounding;
	private VelocityTracker			tracker;
	 
	private Transform _trans;
	 
	private Transform trans
	{
		get
		{
			if (_trans == null)
				_trans = transform;
			
			return _trans;
		}
	}
	 
	private void Start()
	{
		tracker = new VelocityTracker(trans, true);		// velocity should be based on local space
		animations.CrossFade(idleAnimation);
	}
	 
	private void Update()
	{
		float speed = Math.FlattenY(tracker.velocity).magnitude;
		if (speed < walkThreshold)
		{
			animations.Blend(idleAnimation, 1);
			animations.Blend(walkAnimation, 0);
			animations.Blend(runAnimation, 0);
		}
		else
		{
	        // With thresholds 0.1 and 2 and a speed of 1.05, normalized is 0.95 / 1.9 = 0.5, so
	        // walk and run get 0.5 each; from a speed of 2 upward, run alone has weight 1.
	        float normalized = Mathf.Clamp01((speed - walkThreshold) / (runThreshold - walkThreshold));
			animations.Blend(walkAnimation, 1 - normalized);
			animations.Blend(runAnimation, normalized);
			animations.Blend(idleAnimation, 0);
		}
				
		animations.SyncLayer(movementAnimationLayer);		// Keep layer synced to main movement layer
	}
	 
	private void OnDrawGizmos()
	{
		GizmosUtils.DrawArrowXZ(trans.position, trans.forward);
		
		// The tracker is created in Start, so in edit mode only the facing arrow is drawn; the
		// cyan arrow shows the velocity direction.
		if (tracker != null)
		{
			Gizmos.color = Color.cyan;
			GizmosUtils.DrawArrowXZ(trans.position, tracker.velocity.normalized);
		}
	}
}
