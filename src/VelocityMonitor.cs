/*
 * Measures a transform's velocity from position changes between frames and draws it as gizmos.
 * VelocityMonitor wraps a VelocityTracker. The tracker runs a per-frame coroutine that counts
 * frames and, by default, samples every frame; reads sample at most once per frame.
 */
using UnityEngine;

public class VelocityMonitor : MonoBehaviour {
	public	Transform trackTransform;
	private VelocityTracker tracker;

	public Vector3 velocity {
		get { return tracker.velocity; }
	}
	
	void Start () {
		if(trackTransform == null)
			trackTransform = this.transform;
		tracker = new VelocityTracker(trackTransform);
	}
	
	void OnDrawGizmosSelected() {
		if(tracker == null)
			return;
			
		// When the object is nearly still, the grey ray falls back to forward, so the direction
		// ray always has length 5.
		Vector3 dir = velocity.sqrMagnitude < 0.0001f ? trackTransform.forward : velocity.normalized;
		Gizmos.color = Color.grey;
		Gizmos.DrawRay(trackTransform.position, dir * 5f);
		
		Gizmos.color = Color.blue;
		Gizmos.DrawRay(trackTransform.position, velocity * 5f);
	}
}

public class VelocityTracker {
	public readonly Transform target;
	
	private Vector3 _prevPos = 			Vector3.zero;
		
	private Vector3 _velo = 			Vector3.zero;
	private Vector3 _displacement =		Vector3.zero;
	
	private int _curFrame = 			0;
	private int _prevFrame =			-1;
	
	private Timer _time;
	
	public VelocityTracker (Transform tgt) : this(tgt, true)
	{ }
	
	public VelocityTracker (Transform tgt, bool autoUpdate)
	{
		_prevPos	= tgt.position;
		_time		= new Timer(0f);
		
		target = tgt;
		// The coroutine advances the frame counter, which lets Calculate tell frames apart.
		Coroutines.Run(Run(autoUpdate));
	}
	
	public Vector3 velocity {
		get {
			Calculate();
			return _velo;
		}
	}
	
	public Vector3 displacement {
		get {
			Calculate();
			return _displacement;
		}
	}
	
	void Calculate() {
		// A destroyed target reads as zero velocity, while displacement keeps its last value.
		if(!target) {
			_velo = Vector3.zero;
			return;
		}
		
		// Samples once per frame and only after time has passed: moving 0.5 units over 0.02 s
		// gives 25 units per second.
		if(_curFrame != _prevFrame && _time.time > 0f) {
			_displacement	= target.position - _prevPos;
			_velo			= _displacement / _time.time;
			_prevPos		= target.position;
			_prevFrame		= _curFrame;
			
			// A new timer restarts the interval for the next sample.
			_time		= new Timer(0f);
		}
	}
	
	System.Collections.IEnumerator Run (bool autoUpdate) {
		while(true) {
			_curFrame++;
			
			if(autoUpdate)
				Calculate();
			
			yield return null;
		}
	}
}
