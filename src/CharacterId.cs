/// <summary>
/// Characters that CharacterPrefabLink pairs with prefabs; a new field starts as PERSEUS.
/// </summary>
public enum CharacterId {
	PERSEUS,
	ANDROMEDA,
	Hands,
}
