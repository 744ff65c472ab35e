using UnityEngine;
using System.Collections.Generic;

public class MovementBasedImpactFinder : CombatImpactFinder {
	public Transform[] probes;

	/// <summary>
	/// Keeps one transform's position from the last two LateUpdates so its path can be swept.
	/// </summary>
	public class ImpactProbe {
		Transform _trans;
		Vector3 prevPos;
		Vector3 curPos;

		public ImpactProbe (Transform transform) {
			_trans = transform;
		}

		public Transform trans {
			get {
				return _trans;
			}
		}

		public Vector3 currentPos {
			get {
				return curPos;
			}
		}

		public Vector3 previousPos {
			get {
				return prevPos;
			}
		}

		/// <summary>
		/// Extrapolates one frame ahead. With prev (0,0,0) and cur (1,0,0) it gives (2,0,0), so the
		/// sweep also covers the motion still to come.
		/// </summary>
		public Vector3 endPos {
			get {
				return curPos + (curPos - prevPos);
			}
		}

		/// <summary>
		/// Runs from LateUpdate, after animation has placed the probe for this frame.
		/// </summary>
		public void Update () {
			prevPos = curPos;
			curPos = trans.position;
		}

		/// <summary>
		/// Collapses the history to the current position, so the first sweep after this has zero
		/// length and stale positions can't register a hit.
		/// </summary>
		public void Reset () {
			prevPos = trans.position;
			curPos = trans.position;
		}
	}

	List<ImpactProbe> impactProbes = new List<ImpactProbe> ();

	void Start () {
		// Crear los probes.
		for (var i = 0 ; i < probes.Length ; ++i) {
			ImpactProbe probe = new ImpactProbe (probes [i]);
			impactProbes.Add (probe);
		}
	}
	
	/// <summary>
	/// Probes are reset before the base becomes lethal, so movement from before the attack is not
	/// counted.
	/// </summary>
	public override void SetLethal () {
		ResetProbes ();
		base.SetLethal ();
	}

	// Cosas importantes que hacer para que esto funcione bien:
	// 1. Meter el component en el mismo gameObject del SDamageCollider
	// 2. Hookear los probes manualemnte o programáticamente para que cubran entre
	//    todos toda la superficie de impacto (arma)
	// 3. Llamar a SetLethal cuando este componente empiece a ser responsable del impacto.
	//    Esto idealmente debe suceder cuando el arma inicie su primer paso, para evitar
	//    falsos positivos que resulten en la detención o rebote del arma.

	void LateUpdate () {
		UpdateProbes ();
	}

	void UpdateProbes () {
		foreach (var probe in impactProbes) {
			probe.Update ();
		}
	}

	void ResetProbes () {
		foreach (var probe in impactProbes) {
			probe.Reset ();
		}
	}

	public override CombatImpactInfo CalculateImpact (CombatDamageCollider cdc) {
		// Combinar los datos obtenidos por sus probes.
		for (var i = 0 ; i < impactProbes.Count ; ++i) {
			
			ImpactProbe impactProbe = impactProbes [i];
			
			Debug.DrawLine (impactProbe.previousPos, impactProbe.endPos, Color.blue);
			Debug.DrawLine (impactProbe.endPos, impactProbe.endPos + impactProbe.trans.right * 0.2f, Color.green);
			
			Vector3 prevPos = impactProbe.previousPos;
			Vector3 nextPos = impactProbe.endPos;
			
			RaycastHit hit;
			// The first probe that hits wins. The direction is the last frame's real motion, not
			// the extrapolated one.
			if (Physics.Linecast (prevPos, nextPos, out hit, impactLayers)) {
				Debug.DrawLine (prevPos, hit.point, Color.red);
				return new CombatImpactInfo (hit.point, impactProbe.currentPos - prevPos);
			}
		}

		// by default give back the current position as impact point, and the current
		// direction.
		
		if (impactProbes.Count == 0) {
			// With no probes, the finder's own position and forward are used.
			return new CombatImpactInfo (trans.position, trans.forward);
		}
		ImpactProbe ip = impactProbes [0];
		// With no hit, the direction is the first probe's last motion flattened to the horizontal.
		Vector3 probeDiff = Math.FlattenY (ip.currentPos - ip.previousPos);
		return new CombatImpactInfo (trans.position, probeDiff);
	}
	
	public override void DrawGizmos () {
		base.DrawGizmos ();
		
		foreach (var pr in probes) {
			Gizmos.DrawWireSphere (pr.position, 0.02f);
		}
	}
}
