using UnityEngine;

public class SimpleImpactFinder : CombatImpactFinder {

	public Transform ownerTransform;

	public override CombatImpactInfo CalculateImpact (CombatDamageCollider cdc) {
		// 1 el Player sepulta al EXW
		// 2 hay un plano en medio con normal igual a la dirección actual del player
		// 3 la posición del player se proyecta sobre este plano
		// 4 un raycast se establece desde la pos del player al EXW
		// 5 esa posición puede ser o no el impacto. Si no lo es, aplicar la direccion
		//   de player contra su posición para conseguir alguna otra cosa.
		// 6 si no hay punto de impacto, usar la dirección de player.

		Transform exw = cdc.transform;

		Vector3 playerPos = ownerTransform.position;
		// Both ends of the line are set to this finder's height, so the linecast is horizontal.
		playerPos.y = trans.position.y;

		Vector3 exwPos = exw.position;
		exwPos.y = playerPos.y;
		
		Debug.DrawLine(playerPos, exwPos, Color.blue);

		RaycastHit hit;
		if (Physics.Linecast(playerPos, exwPos, out hit, impactLayers)) {
			// On a hit, the direction points into the struck surface, the way the blow travels.
			return new CombatImpactInfo(hit.point, -hit.normal);
		}
		
		// With nothing in between, this finder's own position and forward are used.
		return new CombatImpactInfo(trans.position, trans.forward);
	}
}
