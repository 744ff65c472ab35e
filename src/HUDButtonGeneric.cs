/*
 * Overrides OnClick with an empty body, discarding any click action HUDTextButton defines.
 */
using UnityEngine;

public class HUDButtonGeneric : HUDTextButton {
	protected override void OnClick() {
	}
}
