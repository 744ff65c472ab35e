/*
 * After a delay of displayAfter seconds, shows screens through the HUDNotifications found once by
 * Hierarchy's tag lookup. Trigger does nothing when none is found.
 */
using UnityEngine;
using System.Collections;

public class TriggeredNotificationWave : TriggeredEvent	{
	
	HUDNotifications _notifications;
	public int priority;
	public float displayAfter;
	public bool killLowerPrio;
	
		
	public NotificiationInfo[] screens;
	
	HUDNotifications notifications {
		get {
			return _notifications ?? (
				_notifications = Hierarchy.GetComponentWithTag<HUDNotifications>()
			);
		}
	}
	
	public override void Trigger() {
		if(notifications != null) {
			StartCoroutine(DoNotify());
		}
	}
	
	IEnumerator DoNotify() {
		yield return new WaitForSeconds(displayAfter);
		notifications.DisplayNotification(priority, killLowerPrio, screens);
	}
}
