/*
 * A button that cycles the character selection forward or back, becoming unclickable and faded
 * while a selection animation plays and being restored afterwards.
 */
using UnityEngine;

public class SwitchCharButton : HUDTextButton
{
	public CycleMode mode;
	
	public float disabledAlpha = 0.2f;
	public float fadeTime = 0.5f;
	
	CharacterSelection _selection;
	CharacterSelection selection
	{
		get { return _selection ?? (_selection = Hierarchy.GetComponentWithTag<CharacterSelection>()); }
	}
	
	protected override void Start()
	{
		base.Start();
		selection.finishedSelecting.Subscribe(() => 
		{
			allowSelect = true;
			Fade(1, fadeTime);
		});
		
		selection.startSelecting.Subscribe(() =>
		{
			allowSelect = false;
			Fade(disabledAlpha, fadeTime);
		});
	}
	
	protected override void OnClick()
	{
		// CycleMode values other than Next and Prev do nothing.
		switch (mode)
		{
		case CycleMode.Next:
			selection.NextCharacter();
			break;
		case CycleMode.Prev:
			selection.PreviousCharacter();
			break;
		}
	}	
}
