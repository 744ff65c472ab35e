/*
 * After a delay of displayAfter seconds, shows screens through the HUDNotifications found once
 * under the object tagged HUD. Trigger does nothing when no such component exists.
 */
using UnityEngine;
using System.Collections;

public class TriggeredEventNotification : TriggeredEvent{
	HUDNotifications _notifications;
	public int priority;
	public float displayAfter;
	public bool killLowerPrio;
	
	
	public NotificiationInfo[] screens;
	
	HUDNotifications notifications {
		get {
			return _notifications ?? (
				_notifications = GameObject.FindWithTag("HUD").GetComponentInChildren<HUDNotifications>()
			);
		}
	}
	public override void Trigger () {
		if(notifications != null) {
			StartCoroutine(DoNotify());
		}
	}
	
	IEnumerator DoNotify() {
		yield return new WaitForSeconds(displayAfter);
		notifications.DisplayNotification(priority, killLowerPrio, screens);
	}
}
