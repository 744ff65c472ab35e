/*
 * Acts as a third-person follow camera. Update turns input into zoom and focusOffset, and
 * LateUpdate places and aims the camera after all Update calls. Horizontal mouse movement yaws the
 * camera around the target. Vertical movement raises or lowers the point it looks at, and the
 * scroll wheel blends between nearRange and farRange.
 */
using UnityEngine;

public class Camera3rdPerson : MonoBehaviour 
{
	public  const   float       	mouseTurnSpeed	= 450;
	
	public	Transform				target;
	public	Vector3					nearRange 			= new Vector3(10,12,-32);
	public	Vector3					farRange 			= new Vector3(10,19,-46);
	public	float					focusOffsetLow		= 0;
	public	float					focusOffsetHigh		= 13;
	
	public	float					zoomSpeed			= 35f;
	public	bool					allowZoom			= true;
	
	private float 					zoom				= 0;
	private float 					focusOffset			= 0;

	
	private Vector3 CalculatePosition() {
		// With zoom 0.5 this gives (10, 15.5, -39): 10 units right of the target, 15.5 up and 39
		// behind along the flattened forward.
		Vector3 behindRange		= Vector3.Lerp(nearRange,farRange,zoom);
		
		Vector3 targetAngle		= Quaternion.Euler(0,Input.GetAxis("Mouse X") * mouseTurnSpeed * Time.deltaTime, 0) * transform.forward;
		targetAngle.y			= 0;
		
		Vector3 differentialPos = target.position + transform.right * behindRange.x;
		differentialPos 		+= targetAngle * behindRange.z;
		differentialPos 		+= Vector3.up * behindRange.y;

		return differentialPos;
	}
	
	private Vector3 CalculateLookDirection() {
		Vector3 behindRange		= Vector3.Lerp(nearRange,farRange,zoom);
		
		Vector3 differentialPos = target.position + transform.right * behindRange.x;
		Vector3 targetPos 		= differentialPos + focusOffset*Vector3.up;
		Vector3 lookDir 		= targetPos - transform.position;
		
		return lookDir;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		transform.position 	= CalculatePosition();
		// Position is set first, so the look direction is measured from the new position.
		transform.forward	= CalculateLookDirection();
	}
	
	void Update() {
		if (allowZoom) {
			// Scrolling up makes zoom smaller and brings the camera toward nearRange; the clamp
			// keeps zoom in 0 to 1.
			zoom -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomSpeed;
			zoom = Mathf.Clamp01(zoom);
		}
		
		focusOffset = Mathf.Clamp( focusOffset + Input.GetAxis("Mouse Y") * 45 * Time.deltaTime, focusOffsetLow, focusOffsetHigh);
	}
}
