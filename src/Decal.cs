using UnityEngine;

public class Decal : MonoBehaviour {

    public LayerMask    groundLayer;

	// Use this for initialization
	void Start () 
    {
		RaycastHit  hitInfo;
		
		 // The ray starts 10 units above and reaches 20 units down, so it covers ground within 10
		 // units above or below.
		// On a miss the decal stays where it is.
		if (!Physics.Raycast( transform.position + 10*Vector3.up, -Vector3.up, out hitInfo, 20f, groundLayer.value))
			return;
		
		Quaternion  rot = Quaternion.LookRotation(hitInfo.normal);
		
		transform.rotation = rot;
		// The 0.05 lift keeps the decal from z-fighting with the ground.
		transform.position = hitInfo.point + new Vector3( 0, 0.05f, 0 );
	}
}
