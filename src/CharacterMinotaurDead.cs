/*
 * On death, the flattened, normalized facing is checked with a line cast for a wall within
 * wallCastDistance ahead. If a wall is hit, the x part of the facing is mirrored and the body
 * turns toward the new direction over half a second. The MinotaurDead game event is raised whether
 * or not a wall was found.
 */
using UnityEngine;
using System.Collections;

public class CharacterMinotaurDead : MonoBehaviour {
	public CharacterEvents characterEvents;
	public LayerMask wallLayers;
	Transform _trans;
	
	public float wallCastDistance = 2f;
	/// <summary>
	/// The transform is looked up on first use and cached.
	/// </summary>
	Transform trans {
		get {
			if(_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}
	
	void Start() {
		characterEvents.deathEvent.Subscribe(OnDeath);
	}
	
	public void OnDeath(DamageInfo damageInfo) {
		Vector3 desiDir = trans.forward;
		desiDir = Math.FlattenY(desiDir);
		desiDir = Math.FlattenZ(desiDir);
		desiDir = desiDir.normalized;
		
		RaycastHit hit;
		// The line starts at the body and ends in front of it, so only a wall ahead counts.
		Vector3 rayStart = trans.position + Vector3.up;
		Vector3 rayEnd = trans.position + Vector3.up + desiDir * wallCastDistance;
		if(Physics.Linecast(rayStart, rayEnd, out hit, wallLayers)) {
			// Negating x reverses the facing along that axis; for example (1, 0, 0) becomes (-1,
			// 0, 0).
			desiDir.x *= -1;
			StartCoroutine("Rotate", desiDir);
		}
		
		GameEvents.OnGameStateEvent(GameEventType.MinotaurDead);
	}
	
	IEnumerator Rotate(Vector3 desiDir) {
		Timer t = new Timer(.5f);
		Vector3 src = trans.forward;
		while(t) {
			// The slerp runs from the facing at death, so the turn follows a fixed arc.
			trans.forward = Vector3.Slerp(src, desiDir, t.progress);
			yield return null;
		}
		// This sets the final facing exactly, in case the last frame's progress fell short of 1.
		trans.forward = desiDir;
	}
}
