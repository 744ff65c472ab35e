/*
 * On each damage event from CharacterEvents, spawns a blood effect at bloodPos. If a ray finds
 * ground below, it also places a splat turned to face along the ground normal.
 */
using UnityEngine;

public class Blood : MonoBehaviour {
	public CharacterEvents characterEvents;
	public GameObject blood;
	public Transform bloodPos;
	public GameObject bloodSplat;
	private Combatant _owner;
	public LayerMask groundLayer;
	public Combatant owner {
		get {
			if(_owner == null) {
				_owner = Hierarchy.GetComponentInParents<Combatant>(transform);
			}
			return _owner;
		}
	}

	// Use this for initialization
	void Start () {
		characterEvents.damageEvent.Subscribe(GetHit);
	}
	
	public void GetHit(DamageInfo damageInfo) {
		Instantiate(blood, bloodPos.position, bloodPos.rotation);
		// cast a ray downwards to put blood splat prefab
		RaycastHit hitinfo;
		// The ray starts 10 units above bloodPos and runs 20 units down, so ground from 10 above
		// to 10 below is found; only groundLayer is tested.
		bool didhit = Physics.Raycast(bloodPos.position + 10*Vector3.up, -Vector3.up , out hitinfo, 20, groundLayer.value);
		if(didhit) {
			Quaternion ground_normal = Quaternion.LookRotation(hitinfo.normal);
			// The splat is raised 0.05 above the hit point so it sits just over the surface.
			Instantiate(bloodSplat, hitinfo.point + new Vector3(0,0.05f,0), ground_normal);
		}
	}
		
}
