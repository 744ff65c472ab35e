/*
 * Draws a stat bar filled to a given fraction by showing only part of a full-size texture. The
 * visible part is a scroll view whose area is the shrunk rect. Its scroll position is offset so
 * the texture stays where a full bar would draw it.
 */
using UnityEngine;

public static class Stats {

	public enum DrainDirection { up, down, left, right };

	private static GUISkin _empty = null;
	/// <summary>
	/// Built once from the skin active at first use, with its vertical scrollbar styles cleared so
	/// the scroll views draw no bars.
	/// </summary>
	private static GUISkin emptySkin {
		get {
			if (_empty == null) {
				_empty = GUI.skin;
				_empty.customStyles = new GUIStyle[3];
				GUIStyle newGUIStyle = new GUIStyle(GUIStyle.none);
				newGUIStyle.name = "verticalscrollbardownbuttonthumb";
				_empty.customStyles [0] = newGUIStyle;
				newGUIStyle = new GUIStyle(GUIStyle.none);
				newGUIStyle.name = "verticalscrollbardownbuttonupbutton";
				_empty.customStyles [1] = newGUIStyle;
				newGUIStyle = new GUIStyle(GUIStyle.none);
				newGUIStyle.name = "verticalscrollbardownbuttonthumb";
				_empty.customStyles [2] = newGUIStyle;
				newGUIStyle = new GUIStyle(GUIStyle.none);
				newGUIStyle.name = "verticalscrollbardownbuttondownbutton";
				_empty.customStyles [2] = newGUIStyle;
				_empty.verticalScrollbar = GUIStyle.none;
				_empty.verticalScrollbarThumb = GUIStyle.none;
				_empty.verticalScrollbarUpButton = GUIStyle.none;
				_empty.verticalScrollbarDownButton = GUIStyle.none;
			}
			return _empty;
		}
	}

	/// <summary>
	/// statPercentage is expected in [0,1]; outside that range the sizes go negative or past the
	/// bar.
	/// </summary>
	public static void SimpleStatBar(Rect bar, Texture barTexture, float statPercentage, DrainDirection dir) {
		Rect active = bar;			
		Vector2 scrollPos = Vector2.zero;
		switch (dir) {
		case DrainDirection.right:
			// Example: width 200 at 0.25 moves the view 150 right and scrolls by 150, showing the
			// right-most 50 pixels of the texture in their own place.
			active.x += active.width * (1 - statPercentage);
			scrollPos.x += active.width * (1 - statPercentage);			
			active.width *= statPercentage;
			break;
		case DrainDirection.left:
			active.width *= statPercentage;
			break;
		case DrainDirection.down:
			active.y += active.height * (1 - statPercentage);
			scrollPos.y += active.height * (1-statPercentage);
			active.height *= statPercentage;
			break;
		case DrainDirection.up:
			active.height *= statPercentage;
			break;
		}
		Rect bounds = bar;
		bounds.x = 0;
		bounds.y = 0;
		GUI.skin = Stats.emptySkin;
		//	Show it!!!
		if (dir == DrainDirection.down || dir == DrainDirection.up) {
			GUI.BeginScrollView(active, scrollPos, bounds);
		} else {
			GUI.BeginScrollView(active, scrollPos, bounds, GUIStyle.none, GUIStyle.none);
		}
		GUI.DrawTexture(bounds, barTexture);
		GUI.EndScrollView();
	}
}
