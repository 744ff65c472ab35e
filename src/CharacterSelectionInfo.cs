/*
 * Inspector data for one selectable character: its name, id, typed attribute values, and left and
 * right selection animation names.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CharacterAttribute
{
	public CharacterAttributeType type;
	public float value;
}

[System.Serializable]
public class CharacterSelectionInfo
{
	public string name;
	public CharacterId id;
	public List<CharacterAttribute> attributes = new List<CharacterAttribute>();
	public string selectionAnimationLeft;
	public string selectionAnimationRight;
	
	public float GetAttribute( CharacterAttributeType type )
	{
		// Returns the first attribute of that type; if there is none, Find returns null and
		// reading value throws.
		return attributes.Find( ( CharacterAttribute ca ) => { return ca.type == type; } ).value;
	}
}
