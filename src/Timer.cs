using System.Collections;
using UnityEngine;

/// <summary>
/// Counts a duration from its creation, on game time or on real time. Converts to true while
/// running; the default value counts as expired.
/// </summary>
public struct Timer {
	float start;
	float duration;
	bool realtime;

	public Timer(float duration) : this(duration, false) {
	}

	public Timer(float duration, bool realtime) {
		this.duration = duration;
		this.realtime = realtime;
		start = Now(realtime);
	}

	static float Now(bool realtime) {
		return realtime ? Time.realtimeSinceStartup : Time.time;
	}

	/// <summary>
	/// Seconds since the start; keeps growing after the timer expires.
	/// </summary>
	public float time { get { return Now(realtime) - start; } }

	/// <summary>
	/// Seconds left; below 0 once the timer has run over.
	/// </summary>
	public float remaining { get { return duration - time; } }

	public bool expired { get { return time >= duration; } }

	public float progress { get { return duration > 0f ? Mathf.Clamp01(time / duration) : 1f; } }

	public Coroutine Wait() {
		return Coroutines.Run(WaitImpl());
	}

	IEnumerator WaitImpl() {
		while (!expired) yield return null;
	}

	public static implicit operator bool(Timer t) {
		return !t.expired;
	}
}
