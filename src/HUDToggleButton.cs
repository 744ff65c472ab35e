/*
 * Makes a click flip toggled and swap the normal/hover backgrounds between the toggle pair and the
 * originals captured in Awake, then marks the state Dirty so the new textures are applied.
 */
using UnityEngine;

public abstract class HUDToggleButton : HUDTextButton
{
	public Texture2D toggleNormalBackground;

	public Texture2D toggleHoverBackground;

	private Texture2D orgNormalBackground;

	private Texture2D orgHoverBackground;

	public bool toggled { get; protected set; }

	protected override void Awake()
	{
		// The originals are captured before base.Awake, and later toggles restore them from here.
		orgNormalBackground = normalBackground;
		orgHoverBackground = hoverBackground;
		base.Awake();
	}

	protected override void OnClick()
	{
		Toggle();
	}

	protected void Toggle()
	{
		toggled = !toggled;
		if (toggled)
		{
			normalBackground = toggleNormalBackground;
			hoverBackground = toggleHoverBackground;
		}
		else
		{
			normalBackground = orgNormalBackground;
			hoverBackground = orgHoverBackground;
		}
		state = State.Dirty;
	}
}
