using UnityEngine;

public class ToggleFullScreen : MonoBehaviour {
	
	/// <summary>
	/// Any of these keys toggles full screen on the frame it is pressed.
	/// </summary>
	public KeyCode[] toggleButtons = new KeyCode[0];
	
	// Update is called once per frame
	void Update () {
		foreach(KeyCode btn in toggleButtons) {
			if(Input.GetKeyDown(btn)) {
				GameSettings.ToggleFullScreen();
			}
		}
	}
}
