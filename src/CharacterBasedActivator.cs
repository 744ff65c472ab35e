/*
 * Activates only the linked objects whose character matches the selected one, using Hands when
 * nothing is selected, and deactivates the rest recursively.
 */
using UnityEngine;

public class CharacterBasedActivator : MonoBehaviour
{
	[System.Serializable]
	public class CharacterGameObjectLink
	{
		public CharacterId character;
		public GameObject gameObject;
	}
	
	public	CharacterGameObjectLink[]		characterLinks;
	
	
	void Start()
	{
		CharacterId id = (CharacterSelection.selectedCharacter==null) ? CharacterId.Hands : CharacterSelection.selectedCharacter.id;
		
		foreach( CharacterGameObjectLink each in characterLinks )
			each.gameObject.SetActiveRecursively( each.character==id );
	}
}
