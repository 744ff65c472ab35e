/*
 * Keeps the chosen character in a static field shared across scenes, restores it from save data on
 * wake, and drives camera animations when cycling between characters. A selection writes the
 * static field and the save data and raises changedSelection. It then either snaps the camera
 * animation to its end or runs a coroutine that raises startSelecting and finishedSelecting around
 * the animation.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class CharacterSelection : MonoBehaviour
{
	public const CharacterId defaultCharacterId = CharacterId.PERSEUS;
	
	/// <summary>
	/// Static so other code, such as PrefabFinder, can read the choice without a reference to this
	/// component; it is null until some SelectChar runs.
	/// </summary>
	public static CharacterSelectionInfo selectedCharacter;
	
	public CharacterId defaultChar;
	
	public CharacterSelectionInfo[] characters;
	
	public Animation cameraAnimation;
	
	bool selecting;
	
	public EventInfo<CharacterSelectionInfo> changedSelection 	= new EventInfo<CharacterSelectionInfo>();
	public EventInfo finishedSelecting 					= new EventInfo ();
	public EventInfo startSelecting 					= new EventInfo ();
		
	void Awake()
	{
		CharacterId selectedChar = CharacterId.PERSEUS;
		string lastString = PlayerSaveData.lastSelectedCharacter;
		// A saved string that names no member of CharacterId keeps the PERSEUS fallback.
		if (System.Enum.IsDefined(typeof(CharacterId), lastString))
		{
			selectedChar = (CharacterId) System.Enum.Parse(typeof(CharacterId), lastString, true);
		}
		
		SelectChar( selectedChar , SelectionMethod.DONT_ANIMATE);
	}
	
	//Returns the character with the corresponding id.
	
	public CharacterSelectionInfo GetChar( CharacterId id )
	{
		return characters.Where (info => info.id == id).First();	
	}
	
	//Selects a char to be used in game. 
	
	public void SelectChar( CharacterId id, SelectionMethod method)
	{
		CharacterSelectionInfo info = GetChar (id);
		if (info == null)
		{
			throw new System.Exception("Could not find char for id: " + id.ToString());
		}
		
		SelectChar (info, method);
	}
	
	public void SelectChar( CharacterSelectionInfo info, SelectionMethod method)
	{
		// Guards against starting a second animated selection; only DoSelect sets this flag, so
		// snapped selections never block.
		if (selecting)
		{
			throw new System.Exception("Allready selecting a character");
		}
		
		
		selectedCharacter = info;
		PlayerSaveData.lastSelectedCharacter = info.id.ToString();
		
		changedSelection.Invoke( info );
		
		if (method == SelectionMethod.DONT_ANIMATE) //Return, if don't animate specified.
		{
			// Setting normalizedTime to 1 leaves the camera at the left animation's final pose
			// without waiting.
			cameraAnimation.Play( info.selectionAnimationLeft );		//playing to ensure character visibility.
			cameraAnimation[info.selectionAnimationLeft].normalizedTime = 1;
			return;
		}
		
		StartCoroutine( DoSelect( info, method) );
	}
	
	//Waits for the animation to finish playing, and then revokes the control to the character to the player.

	IEnumerator DoSelect( CharacterSelectionInfo info, SelectionMethod method )
	{
		selecting = true;
		startSelecting.Invoke();
		
		// Any method other than ANIMATE_LEFT uses the right animation.
		string animation = (method == SelectionMethod.ANIMATE_LEFT) ? info.selectionAnimationLeft:info.selectionAnimationRight;
		
		cameraAnimation[ animation ].normalizedTime = 0;
		cameraAnimation.CrossFade( animation );
		
		while (cameraAnimation[animation].normalizedTime < 1)
		{	
			yield return null;
		}
		
		finishedSelecting.Invoke();
		selecting = false;
	}
	
	//Selects the next character according the cycle value.	
	
	public void NextCharacter()
	{
		SelectChar( selectedCharacter.id.CycleEnum(1), SelectionMethod.ANIMATE_RIGHT );
	}
	
	public void PreviousCharacter()
	{
		SelectChar( selectedCharacter.id.CycleEnum(-1), SelectionMethod.ANIMATE_LEFT);
	}
	
	public static bool PrefabFinder (CharacterPrefabLink link)
	{
		// Falls back to PERSEUS when nothing has been selected yet.
		CharacterId selectedChar = (selectedCharacter == null) ? CharacterId.PERSEUS : selectedCharacter.id;
		return link.character == selectedChar;
	}
}
