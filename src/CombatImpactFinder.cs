/*
 * Base for components that work out where a weapon hit a damage collider; subclasses supply
 * CalculateImpact. SetLethal and SetUnlethal only enable and disable the component, and
 * CombatAttackCollider calls them when it opens and closes its own attack window.
 */
using UnityEngine;

public abstract class CombatImpactFinder : MonoBehaviour {
	
	public LayerMask impactLayers;
	public float swordLength = 1.3f;
	
	Transform _trans;
	protected Transform trans {
		get {
			if (_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}
	
	public abstract CombatImpactInfo CalculateImpact(CombatDamageCollider cdc);

	public virtual void SetLethal() {
		enabled = true;
	}

	public virtual void SetUnlethal() {
		enabled = false;
	}

	/// <summary>
	/// Draws a sword outline: a short crossguard along right, a blade tapering to a tip swordLength
	/// ahead, and a 0.2-unit handle behind.
	/// </summary>
	public virtual void DrawGizmos () {
		Gizmos.color = Color.white;
		Gizmos.DrawLine(trans.position, trans.position + trans.right * 0.1f);
		Gizmos.DrawLine(trans.position, trans.position - trans.right * 0.1f);
		Gizmos.DrawLine(trans.position + trans.right * 0.03f, trans.position + trans.forward * swordLength);
		Gizmos.DrawLine(trans.position - trans.right * 0.03f, trans.position + trans.forward * swordLength);
		Gizmos.DrawLine(trans.position + trans.right * 0.01f, trans.position - trans.forward * 0.2f + trans.right * 0.01f);
		Gizmos.DrawLine(trans.position - trans.right * 0.01f, trans.position - trans.forward * 0.2f - trans.right * 0.01f);
		Gizmos.DrawLine(trans.position - trans.forward * 0.2f - trans.right * 0.01f, trans.position - trans.forward * 0.2f + trans.right * 0.01f);
	}
	
	void OnDrawGizmos()
	{
		DrawGizmos();
	}
	
}
