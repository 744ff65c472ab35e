/// <summary>
/// Seven kinds of damage; a field of this type starts as melee.
/// </summary>
public enum DamageType {
	melee,
	ballistic,
	environmental,
	environmental_crushing,
	falling,
	minotaur_headtoss,
	minotaur_rage,
}
