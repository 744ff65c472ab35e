using UnityEngine;

public class BloodManager : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	internal bool	bloodOn;
	
	// Update is called once per frame
	void Update () {
		// Key "1" turns blood off and "2" turns it on; if both are released in the same frame, the
		// later check wins and it ends on.
		if( Input.GetButtonUp("1") ) {
			bloodOn = false;
		}
		if( Input.GetButtonUp("2") ) {
			bloodOn = true;
		}
	}
}
