using UnityEngine;

/// <summary>
/// Something that deals damage for its owner, the combatant set by SetOwner or found above it.
/// </summary>
public class Weapon : MonoBehaviour {
	public float damage = 10f;
	public DamageType damageType;

	Transform _trans;
	public Transform trans {
		get {
			if (_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}

	Combatant _combatant;
	public Combatant combatant {
		get {
			if (_combatant == null) {
				_combatant = Hierarchy.GetComponentInParents<Combatant>(trans);
			}
			return _combatant;
		}
	}

	public virtual DamageInfo damageInfo {
		get {
			return new DamageInfo(damageType, damage, combatant);
		}
	}

	public void SetOwner(GameObject owner) {
		_combatant = owner.GetComponentInChildren<Combatant>();
	}
}
