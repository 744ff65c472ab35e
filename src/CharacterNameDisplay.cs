/*
 * Shows the selected character's name in a HUD text, updating it on each selection change and
 * filling it once at start.
 */
using UnityEngine;

public class CharacterNameDisplay : HUDText
{
	CharacterSelection _selection;
	CharacterSelection selection
	{
		get { return _selection ?? (_selection = Hierarchy.GetComponentWithTag<CharacterSelection>()); }
	}
	
	protected override void Start()
	{
		base.Start();
		selection.changedSelection.Subscribe( (CharacterSelectionInfo newChar) =>
			{
				SetText(newChar.name);
			});	
		
		SetText(CharacterSelection.selectedCharacter.name);
	}
	
}
