/*
 * Schedules a notification: after level initialization and displayAfter more seconds, passes
 * screens, priority and killLowerPriorities to the HUDNotifications found by tag; nothing starts
 * when screens is null or empty.
 */
using UnityEngine;
using System.Collections;

public class HUDNotificationTimer : MonoBehaviour {
	private HUDNotifications _notifications;
	private HUDNotifications notifications {
		get {
			return _notifications ?? (_notifications = Hierarchy.GetComponentWithTag<HUDNotifications>());
		}
	}

	public bool killLowerPriorities;
	public int priority;
	public NotificiationInfo[] screens;

	public float displayAfter = 1;

	void Start() {
		if(screens != null && screens.Length > 0) {
			StartCoroutine(DisplayScreens(displayAfter));
		}
	}

	IEnumerator DisplayScreens(float after) {
		yield return LevelInitialization.WaitUntilReady();

		yield return new WaitForSeconds(after);

		// Nothing is shown when the lookup gives null.
		if(notifications != null) {
			notifications.DisplayNotification(priority, killLowerPriorities, screens);
		}
	}
}
