/*
 * When triggered, waits displayAfter seconds, then passes priority, killLowerPrio and screens to
 * the HUDNotifications found by tag.
 */
using System.Collections;
using UnityEngine;

public class TriggeredNotification : TriggerAction
{
	private HUDNotifications _notifications;
	private HUDNotifications notifications { get { return _notifications ?? (_notifications = Hierarchy.GetComponentWithTag<HUDNotifications>()); } }
	
	public int priority;
	
	public float displayAfter;
	
	public bool killLowerPrio;
	
	public NotificiationInfo[] screens;

	protected override void OnTrigger (Collider c)
	{
		// If no HUDNotifications exists, nothing is scheduled and the trigger has no effect.
		if (notifications != null)
			StartCoroutine(this.DoNotify());
		
	}
	
	private IEnumerator DoNotify ()
	{
		yield return new WaitForSeconds(displayAfter);
		this.notifications.DisplayNotification(priority, this.killLowerPrio, this.screens);
	}
}
