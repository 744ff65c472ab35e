using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ImpactEffectBlood : ImpactEffect {

	public GameObject blood;
	public Transform bloodPos;
	public List<GameObject> splats;
	public GameObject bloodSplat;
	public LayerMask groundLayer;
	public float bloodDistance = 5;
	
	#region implemented abstract members of ImpactEffect

	public override IEnumerator DoEffect (Vector3 hitPosition) {
		var camTrans = Camera.main.transform;
		// Skipped beyond bloodDistance from the main camera. The check uses squared distances, so
		// a bloodDistance of 5 compares against 25.
		var dist = (transform.position - camTrans.position).sqrMagnitude;
		if (dist > bloodDistance*bloodDistance) {
			yield break;
		}
		
		var aPos = bloodPos.position;
		// Sampling bloodPos across one frame gives its travel direction. A move under 0.0001
		// squared uses bloodPos's rotation instead.
		yield return null;
		var bPos = bloodPos.position;

		var b2a = (bPos - aPos);
		var lrot = b2a.sqrMagnitude > 0.0001f ? Quaternion.LookRotation(b2a) : bloodPos.rotation;
		Instantiate(blood, hitPosition, lrot);
		
		// Determinar las salpicaduras.
		// Ya que esto funciona para los kunai, cada uno es capaz de decir en qué dirección salió
		// despedido basado en la dirección de su lanzamiento (la dirección de su blood pos).
		// Pero ya que el raycast se hace sobre un plano perpendicular a la dirección actual,
		// na debe salir ninguna salpica muy extraña si el kunai viene superapuntado. Los casos extremos
		// los resolvemos usando la dirección en que se atravesaron con el proyectil. 
		
		var ownerTransform = owner.transform;
		var directionVector = b2a.normalized;
		// A plane through the owner whose normal points back against the owner's forward.
		var minDistPlane = new Plane(-ownerTransform.forward, ownerTransform.position);
		var planeMappedDirection = Math.PlaneProjectVector(minDistPlane, directionVector);
		
		// inicio: para usar esto, debe dibujarlo direccionado en el mismo sentido que va por deante de player.
		var difVectorRealAndMapped = directionVector - planeMappedDirection;
		// The raw direction is kept only when its off-plane part points ahead of the owner.
		// Otherwise the projected direction is used.
		var vecIsOk = Vector3.Dot(difVectorRealAndMapped.normalized, ownerTransform.forward) > 0;
		
		var usedVec = vecIsOk ? directionVector : planeMappedDirection;
		// Forces a downward y of at least 0.8, so the 20-unit ray heads for the ground.
		usedVec.y = Mathf.Min(usedVec.y, -0.8f);
		RaycastHit hit;
		if (Physics.Raycast(hitPosition, usedVec, out hit, 20, groundLayer.value)) {
			var normalRot = Quaternion.LookRotation(hit.normal);
			if (splats.Count > 0) {
				// Raised 0.05 above the hit point so the splat sits just above the ground.
				Instantiate(splats[Random.Range(0, splats.Count)], hit.point + new Vector3(0, 0.05f, 0), normalRot);
			}
		}
	}

	#endregion
}
