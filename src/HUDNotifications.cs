/*
 * Shows queued text notifications on a HUDText and a background icon built in Awake. Each
 * NotificiationInfo is one screen, held until a key press, a fixed time, or a time derived from
 * text length, with optional fades. DisplayNotification starts a sequence at once, cuts in above
 * lower priorities, or queues a WaitForDisplay coroutine that polls displaying and the waiting
 * priorities.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class NotificiationInfo {
	public string text = "text";
	/// <summary>
	/// A time of zero or less makes the screen last its text length times timePerChar.
	/// </summary>
	public float time = -1;
	public bool useFade = true;
	public float fadeTime = 0.5f;
	public KeyCode key;

	public NotificiationInfo(string text) : this(text, -1, true, 0.5f, KeyCode.None) {}
	public NotificiationInfo(string text, float time) : this(text, time, true, 0.5f, KeyCode.None) {}


	public NotificiationInfo(string text, float time, bool useFade, float fadeTime, KeyCode key) {
		this.text = text;
		this.time = time;
		this.useFade = useFade;
		this.fadeTime = fadeTime;
		this.key = key;
	}
}

public class HUDNotifications : HUDElement {
	public Texture2D backgroundTexture;
	public string elemBackground;
	public string elemText;
	public Font font;
	public bool useDropShadows;

	public float timePerChar = 0.1f;

	public TextAlignment horizontalAlign = TextAlignment.Center;
	public HUDText.VerticalAlign verticalAlign = HUDText.VerticalAlign.Center;
	public float lineSpacing = 1;
	public int lines = 5;
	public int quality = 12;
	public Color textColor = Color.white;
	public Color shadowColor = Color.black;

	private HUDIcon background;
	private HUDText text;

	/// <summary>
	/// Not reset when a sequence ends, so a kill request is compared with the last priority shown.
	/// </summary>
	private int displayingPriority = -1;

	private List<int> waitingPriorities = new List<int>();

	bool displaying = false;

	protected override void Awake() {
		text = gameObject.AddComponent<HUDText>();
		
		text.horAlign = horizontalAlign;
		text.verAlign = verticalAlign;
		text.element2D = elemText;
		text.font = font;
		text.maxLines = lines;
		text.lineSpacing = lineSpacing;
		text.quality = quality;
		text.textColor = textColor;
		text.shadowColor = shadowColor;
		text.useDropShadows = useDropShadows;

		text.startText = string.Empty;

		text.depth = 1;

		background = HUDUtils.CreateHUDIcon(this.gameObject, elemBackground, 0, backgroundTexture);

		base.Awake();
	}

	public Coroutine DisplayNotification(int priority, params NotificiationInfo[] screens) {
		return DisplayNotification(priority, false, screens);
	}

	public Coroutine DisplayNotification(int priority, bool killLowerPrio, params NotificiationInfo[] screens) {
		// Example: priority 2 showing, one waiter at 3, new request at 5 with killLowerPrio: 5 > 2
		// and 3 < 5, so the current sequence stops; with no waiters the helper returns
		// int.MinValue, which passes.
		if(killLowerPrio && priority > displayingPriority && GetHighestPriorityWaiter() < priority) {
			// Current is lower priority than new notification, kill it.
			StopCoroutine("DisplayScreens");
			StopCoroutine("DisplayScreen");

			displayingPriority = priority;
			return StartCoroutine("DisplayScreens", screens);
		}

		if(waitingPriorities.Count <= 0 && displaying == false) {
			// No one waits (or is shown), you have priority!
			displayingPriority = priority;

			return StartCoroutine("DisplayScreens", screens);
		}
		else {
			// displayingPriority keeps the shown priority; WaitForDisplay sets it once this one shows.
			return StartCoroutine(WaitForDisplay(priority, screens));
		}
	}

	int GetHighestPriorityWaiter() {
		int highest = int.MinValue;
		foreach(var waiter in waitingPriorities) {
			if(waiter > highest) {
				highest = waiter;
			}
		}
		return highest;
	}

	IEnumerator WaitForDisplay(int priority, NotificiationInfo[] screens) {
		waitingPriorities.Add(priority);
		// Example: waiters 1 and 4 when display ends: 4 proceeds and starts DisplayScreens, which
		// sets displaying before it yields, and 1 keeps waiting.
		while(displaying || (waitingPriorities.Count > 1 && GetHighestPriorityWaiter() > priority)) {	// Wait if something else is displayed or if there is a waiting line
			yield return null;
		}
		waitingPriorities.Remove(priority);
		displayingPriority = priority;
		// Yielding on the nested coroutine lets the Coroutine returned by DisplayNotification
		// finish when these screens end.
		yield return StartCoroutine("DisplayScreens", screens);
	}

	IEnumerator DisplayScreens(NotificiationInfo[] screens) {
		displaying = true;
		foreach(var info in screens) {
			yield return StartCoroutine("DisplayScreen", info);
		}
		displaying = false;
	}

	IEnumerator DisplayScreen(NotificiationInfo screen) {
		text.SetText(screen.text);
		if(screen.useFade) {
			alpha = 0;
			Fade(1, screen.fadeTime);
		}
		else {
			alpha = 1;
		}

		if(screen.key != KeyCode.None) {	// There is a key, wait for it
			// With a key set, time is ignored and the screen stays until that key goes down.
			while(Input.GetKeyDown(screen.key) == false) {
				yield return null;
			}
		}
		else {	// No key, wait time or the amount of characters

			// Figure out how long the screen needs to be displayed
			float waitTime = screen.time;
			if(waitTime <= 0) {
				// displayText is set once the text component is ready.
				while(!text.ready) {
					yield return null;
				}
				// Example: 20 displayed characters at 0.1 gives 2 seconds.
				waitTime = text.displayText.Length * timePerChar;
			}

			// wait
			yield return new WaitForSeconds(waitTime);
		}

		// The fade-out is not awaited, so the next screen's reset to 0 and fade-in cut it short,
		// and displaying turns false while the last screen still fades.
		if(screen.useFade) {
			Fade(0f, screen.fadeTime);
		}
		else {
			alpha = 0;
		}
	}

	protected override void UpdateAlpha(float alpha) {
		text.alpha = alpha;
		background.alpha = alpha;
	}
}
