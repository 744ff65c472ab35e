/*
 * Holds a character's display name, texture and numeric identifier, set in the inspector.
 */
using UnityEngine;

public class CharacterInfo : MonoBehaviour {
	public string characterName = "_Perseus";
	public Texture2D characterTexture;
	public int characterIdentifier;
}
