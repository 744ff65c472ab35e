using UnityEngine;

/// <summary>
///  Indica un objetivo potencialmente al alcance de una bocacha de fuego o similar.
/// </summary>
public class FireTarget : MonoBehaviour {

	FireTargetRegistration _registration;
	Transform _trans;
	
	///<summary>
	/// Si es false, necesita que el SDamageReceiver se inscriba manualmente al sistema de bocachas.
	/// Éste es el caso de enemigos instanciados en tiempo de ejecución.
	/// </summary>
	[SerializeField]
	public bool registerOnStart = true;
	
	// Private, > Opt
	FireTargetRegistration registration {
		// Looked up lazily on first use, so the registration only has to be findable by the time
		// it is first needed.
		get {
			if (_registration == null) {
				_registration = Hierarchy.GetComponentWithTag<FireTargetRegistration>();
			}

			return _registration;
		}
	}

	Transform trans {
		get {
			if (_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}
	public Transform cachedTransform {
		get {
			return trans;
		}
	}
	
	// Unity callbacks

	void Start () {
		// When registerOnStart is false, nothing registers this target here, so some other code
		// has to call Register.
		if (registerOnStart) {
			registration.Register(this);
		}
	}

	/// <summary>
	/// Unregister can run both here and again in OnDestroy for the same target.
	/// </summary>
	void OnSafeDestroy () {
		registration.Unregister(this);
	}

	/// <summary>
	/// The null check guards against the tagged registration being gone during teardown.
	/// </summary>
	void OnDestroy () {
		if (registration != null) {
			registration.Unregister(this);
		}
	}

	// Gizmos

	void OnDrawGizmosSelected() {
		var c = new Color(1f, 0f, 0f, 1);
		Gizmos.color = new Color(c.r, c.g, c.b, 0.7f);
		Gizmos.DrawSphere(trans.position, 0.2f);	

		Gizmos.color = new Color(c.r, c.g, c.b, 1);
		Gizmos.DrawWireSphere(trans.position, 0.2f);

	}
	
}
