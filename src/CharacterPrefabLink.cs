using UnityEngine;

/// <summary>
/// Pairs a character with the prefab spawned for it.
/// </summary>
[System.Serializable]
public class CharacterPrefabLink {
	public CharacterId character;
	public GameObject prefab;
}
