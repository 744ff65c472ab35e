/*
 * A HUD button whose click toggles fullscreen mode through the game settings.
 */
using UnityEngine;

public class HUDScreenToggle : HUDButton {
	protected override void OnClick() {
		GameSettings.ToggleFullScreen();
	}
}
