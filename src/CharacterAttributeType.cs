/// <summary>
/// Kinds of CharacterAttribute shown for a selectable character; the values come with the data.
/// </summary>
public enum CharacterAttributeType {
}
