/// <summary>
/// Ammunition kinds; a field of this type starts as Mana, its first value.
/// </summary>
public enum AmmoType {
	Mana,
	Arrows,
}
