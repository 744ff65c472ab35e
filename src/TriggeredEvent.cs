/*
 * Base for scene actions that trigger volumes and timers fire by calling Trigger.
 */
using UnityEngine;

public abstract class TriggeredEvent : MonoBehaviour {
	public abstract void Trigger();
}
