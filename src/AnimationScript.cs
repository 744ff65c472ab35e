/*
 * Runs this object's list of animation events one after another. Each frame Update checks whether
 * the current event is done and the next one is ready, and if so advances and starts the next one.
 * Triggered events wait for a SimpleTrigger to call Trigger, and Timed events wait on a timer that
 * restarts when the previous event completes. A Goto event jumps to another index, and a Sync
 * event waits until the AnimationSyncGroup reports that every subscribed script has reached its
 * sync point. Start must run before Update: it subscribes Sync events, registers events with their
 * colliders' SimpleTrigger, and caches the Animation and AnimationProperties components.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationScript : MonoBehaviour {

	public enum EventType {
		Triggered, Timed, Goto, Sync
	}

	[System.Serializable]
	public class AnimationEvent {
		public Collider trigger;
		public EventType type;
		public float animationSpeed = 1.0f;
		public AnimationClip animation;
		public float time;
		public int eventNumber;
		public string syncGroup = "myGroup";
		/// <summary>
		/// Set by Trigger and not cleared in this class, so a Triggered event fired once still
		/// counts as ready when a Goto brings the sequence back to it.
		/// </summary>
		private bool triggered;
		/// <summary>
		/// Marks an event whose completion has been handled, so EventDone zeroes the timer only the
		/// first time it returns true for that run.
		/// </summary>
		private bool dead;
		
		public int index = 0;
			
		public void Trigger() {
			triggered = true;
		}

		public bool IsTriggered() {
			return triggered;
		}

		public void SetDead(bool dead) {
			this.dead = dead;
		}
		
		public bool IsDead() {
			return dead;
		}
	}

	public List<AnimationEvent> events;
	private Animation animator;
	private AnimationProperties props;

	private int currentEvent = 0;
	private float timer;

	private bool isSynced = false;
	private AnimationSyncGroup aSyncGroup;

	public void DeleteEvent(int index) {
		events.RemoveAt(index);
	}

	public void AddBlankEvent() {
		events.Add(new AnimationEvent());
	}

	/// <summary>
	/// Decides whether the current event has finished and, on the first true result, marks it dead
	/// and zeroes timer, so the next Timed event counts from this completion. A Sync event calls
	/// SyncToGroup every frame until Synced sets isSynced; repeated calls are ignored by the group.
	/// </summary>
	private bool EventDone(AnimationEvent e) {
		bool toReturn = false;
		switch (e.type) {
		case EventType.Goto:
			toReturn = true;
			break;
		case EventType.Triggered:
		case EventType.Timed:
			toReturn = IsEventAnimationFinished(e);
			break;
		case EventType.Sync:
			//if not yet synced, wait for group to sync to me
			if(!isSynced) {
				aSyncGroup.SyncToGroup(e.syncGroup, this);			
			}
			//if sync complete, event is done				
			toReturn = isSynced;
			break;
		}
		if(toReturn && !e.IsDead()) {
			e.SetDead(true);
			timer = 0.0f;
		}
		return toReturn;
	}

	/// <summary>
	/// Goto and Sync are ready at once; e.g. a Timed event with time 2 starts once timer, reset
	/// when the previous event finished, reaches 2 seconds.
	/// </summary>
	private bool EventReady(AnimationEvent e) {
		bool toReturn = false;
		switch (e.type) {
		case EventType.Goto:
			toReturn = true;
			break;
		case EventType.Timed:
			toReturn = timer >= e.time;
			break;
		case EventType.Triggered:
			toReturn = e.IsTriggered();
			break;
		case EventType.Sync:
			toReturn = true;
			break;
		}
		return toReturn;
	}

	/// <summary>
	/// A Goto sets currentEvent to its target and starts that event directly, so the next Update
	/// treats the target as current and the event after it as next. A Sync event clears isSynced so
	/// its wait starts fresh.
	/// </summary>
	private void StartEvent(AnimationEvent e) {
		e.SetDead(false);
		switch (e.type) {
		case EventType.Goto:
			currentEvent = e.eventNumber;
			StartEvent(events[currentEvent]);
			break;
		case EventType.Triggered:
		case EventType.Timed:
			PlayEventAnimation(e);
			break;
		case EventType.Sync:
			isSynced = false;
			break;
		}
	}

	/// <summary>
	/// The speed multiplier is applied before Play; nothing plays if the clip, the Animation or the
	/// AnimationProperties is missing.
	/// </summary>
	private void PlayEventAnimation(AnimationEvent e) {
		if(e.animation != null && animator != null && props != null) {
			props.MultiplyAnimSpeed(e.animationSpeed, e.animation.name);
			animator.Play(e.animation.name);
		}
	}

	/// <summary>
	/// With no Animation component, Triggered and Timed events finish at once; otherwise isPlaying
	/// reports whether any animation on the component is still running.
	/// </summary>
	private bool IsEventAnimationFinished(AnimationEvent e) {
		if(animator == null) {
			return true;
		} 
		return !animator.isPlaying;
	}
	
	//message from AnimationSyncGroup
	public void Synced(string message) {
		// Called by AnimationSyncGroup on every group member once all of them are waiting; the
		// message carries the group name and is not read here.
		isSynced = true;	
	}

	// Use this for initialization
	void Start () {
		
		aSyncGroup = Hierarchy.GetComponentWithTag<AnimationSyncGroup>("AnimationSyncGroup");		
		
		// guarantee ordering
		foreach(AnimationEvent e in events) {
			if(e.type == EventType.Sync) {
				aSyncGroup.SubscribeToGroup(e.syncGroup, this);
			}
		}
		
		int i = 0;
		foreach(AnimationEvent e in events) {
			// add an event to the trigger, if necessary
			if(e.trigger != null) {
				SimpleTrigger st = e.trigger.GetComponent<SimpleTrigger>();
				if(st) {
					st.AddEvent(e);
				} else {
					Debug.Log("Error: could not find SimpleTrigger on referenced collider " + e.trigger.name);
				}
			}
			// add an index
			e.index = i++;
		}
		// -1 means no event has started, so Update treats event 0 as the next one.
		currentEvent = -1;
		timer = 0.0f;
		animator = gameObject.GetComponentInChildren<Animation>();
		if(animator == null) {
			Debug.Log("Warning: No Animation component found on " + gameObject.name + " or its children. Scripting animations on this object won't work.");
		}
		props =  gameObject.GetComponentInChildren<AnimationProperties>();
		if(props == null) {
			Debug.Log("Warning: No AnimationProperties component found on " + gameObject.name + " or its children. Scripting animations on this object won't work.");
		}
	}
	
  	// Update is called once per frame
	void Update () {
		
		
		if(events.Count == 0) {
			return;
		}
		
		if(currentEvent >= 0) {
			// The timer only advances once an event has started.
			timer += Time.deltaTime;
		}
		
		AnimationEvent currentAnimEvent = (currentEvent >= 0) ? events[currentEvent] : null;
		// On the last event there is no next one: with 3 events and currentEvent 2, 2 < 2 fails
		// and the sequence stops unless that last event is a Goto.
		AnimationEvent nextAnimEvent = (currentEvent < events.Count - 1) ? events[currentEvent+1] : null;
		if((currentAnimEvent == null) || EventDone(currentAnimEvent)) {
			if(nextAnimEvent != null && EventReady(nextAnimEvent)) {
				currentEvent++;
				StartEvent(nextAnimEvent);		
			}
		}
	}

}
