/*
 * Moves a platform back and forth between two point objects. In the editor it snaps both points to
 * the platform once and then previews the platform at editorPosition along the line. In play it
 * runs HandleMovement: the platform eases from one point to the other over moveDuration and pauses
 * for pauseDuration. The ends are then swapped and the cycle repeats until interrupted. Pause and
 * Resume messages are sent to this object around each stop.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class MovingPlatform : MonoBehaviour
{
	public MovingPlatformPoint	startPoint;
	public MovingPlatformPoint	targetPoint;
	public Transform			platform;
	public float				moveDuration		= 4;
	public float				pauseDuration		= 2;
	public float				startTime			= 0;
	public float				editorPosition		= 0.5f;
	
	protected int				moveDir;
	private bool				interrupt;
	
	/// <summary>
	/// Serialized but hidden, so the one-time snapping of the points in edit mode is not repeated
	/// after reloading.
	/// </summary>
	[HideInInspector]
	public bool					initialized;
	private bool				running;

	private void Start()
	{
		if (!Application.isPlaying && !initialized)
		{
			targetPoint.transform.position = platform.position;
			startPoint.transform.position = platform.position;
			initialized = true;
		}
		
		if (Application.isPlaying)
		{
			platform.position = startPoint.transform.position;
			moveDir = 1;
			OnActivate();
		}
	}
	
	/// <summary>
	/// Unity also calls a method with this name when the component is reset in the editor.
	/// </summary>
	public void Reset()
	{
		platform.position = startPoint.transform.position;
		moveDir = 1;
		OnDeactivate();
	}
		
	protected void OnActivate()
	{
		interrupt = false;
		StartCoroutine("HandleMovement");
	}
	
	protected void OnDeactivate()
	{
		// Checked only before each leg, so the platform finishes its current move and pause before
		// it stops.
		interrupt = true;
	}
	
	private void OnDrawGizmosSelected()
   	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(startPoint.transform.position, targetPoint.transform.position);
		Bounds b = gameObject.GetComponentInChildren<Renderer>().bounds;
		Gizmos.DrawWireCube(startPoint.transform.position, b.size);
		Gizmos.DrawWireCube(targetPoint.transform.position, b.size);
   	}
	
	private IEnumerator HandleMovement()
	{
		// Keeps a second OnActivate from starting a parallel loop while one is still running.
		if (running)
			yield break;
		running = true;
		
		Vector3 start	= startPoint.transform.position;
		Vector3 end		= targetPoint.transform.position;
		EasingFunction easingFunc = EasingFunction.easeInOut;
		float adjust	= 0;
		
		if (startTime > 0)
			yield return new WaitForSeconds(startTime);
		
		while (!interrupt)
		{
			Timer timer = new Timer(moveDuration + adjust);
			while (timer)
			{
				platform.position = Vector3.Lerp(start, end, easingFunc.Ease(timer.progress));
				// Steps at the fixed-update rate, in step with physics.
				yield return new WaitForFixedUpdate();
			}
									
			// The timer's remaining value is added to the next phase's duration, so any difference
			// between the planned and elapsed time is carried forward.
			adjust = timer.remaining;
			platform.position = end;
			SendMessage("Pause", SendMessageOptions.DontRequireReceiver);
			
			timer = new Timer(pauseDuration + adjust);
			while (timer)
				yield return new WaitForFixedUpdate();
			adjust = timer.remaining;
			
			Vector3 temp = start;
			start = end;
			end = temp;
			SendMessage("Resume", SendMessageOptions.DontRequireReceiver);
		}

		running = false;
	}
	
	private void Update()
	{
		if (!Application.isPlaying)
		{
			// Clamps editorPosition to 0..1; a value of 0.25 puts the platform a quarter of the
			// way from the start point to the target point.
			editorPosition = editorPosition < 0 ? 0 : editorPosition > 1 ? 1 : editorPosition;
			platform.position = startPoint.transform.position + editorPosition * (targetPoint.transform.position - startPoint.transform.position);
		}
	}
}
