/*
 * Moves the player between two linked doors. While the player is inside the trigger, MonitorInput
 * shows the HUD door prompt and, once the player is grounded and presses TriggerDoor, runs
 * DoEnterDoor: the player turns and walks to inFrontPosition, walks on to respawnPosition while
 * the screen fades out, and after a short wait connectedDoor.ReceivePlayer moves them to that
 * door's respawnPosition and walks them out while fading in. Each door adds itself to the
 * CutsceneManager for its half and removes itself at the end. Player components, the HUD notifier
 * and the cutscene manager are looked up on first use and cached.
 */
using UnityEngine;
using System.Collections;

public class DoorTrigger : MonoBehaviour
{
    public Transform respawnPosition;
    public Transform inFrontPosition;
    
    public GameObject floorCollider;
    public LayerMask floorLayer;
    
    public DoorTrigger connectedDoor;
	
	public float walkSpeed = 3;
	public float fadeInTime = 1;
	public float fadeOutTime = 1;
	
	public float waitAfterEnterTime = 0.5f;
	
	public float notifierHeightOffset = -0.5f;
	public float notifierDepthOffset = 1;
	
	public DoorNotifier.NotifierAlignment notifierAlignment = DoorNotifier.NotifierAlignment.Below;
	
	private CharacterAnimationSets charAnim;
	
	private CutsceneManager _cutsceneManager;
	private CutsceneManager cutsceneManager
	{
		get
		{
			return _cutsceneManager ?? (_cutsceneManager = Hierarchy.GetComponentWithTag<CutsceneManager>());
		}
	}
	
	private Vector3 _notifierPosition;
	public Vector3 notifierPosition
	{
		get
		{
			// A zero vector counts as not yet computed, so a notifier point that really lies at
			// the world origin is recomputed on every read.
			if (_notifierPosition == Vector3.zero)
				RecalculateNotifierPosition();
			return _notifierPosition;
		}
	}
	
	private Vector3 RecalculateNotifierPosition()
	{
		// With the default offsets -0.5 and 1, the point sits half a unit below inFrontPosition
		// and one unit along the door's forward axis.
		_notifierPosition = this.inFrontPosition.position + Vector3.up * notifierHeightOffset + this.transform.forward * notifierDepthOffset;
		return _notifierPosition;
	}
	
	private Collider _col;
	private Collider col
	{
		get
		{
			if (_col == null)
				_col = this.collider;
			return _col;
		}
	}
	
	private DoorNotifier _doorNotifier;
	private DoorNotifier doorNotifier
	{
		get
		{
			return _doorNotifier ?? (_doorNotifier = GameObject.FindWithTag("HUD").GetComponentInChildren<DoorNotifier>());
		}
	}
	
	private GameObject _player;
	private GameObject player { get { if (_player == null) _player = GameObject.FindWithTag("PlayerCharacter"); return _player; } }
	
	private CharacterInputPlayer _characterInputPlayer;
	private CharacterInputPlayer characterInputPlayer { get { if (_characterInputPlayer == null) _characterInputPlayer = player.GetComponentInChildren<CharacterInputPlayer>(); return _characterInputPlayer; } }
	
	private GroundedChecker _groundedChecker;
	private GroundedChecker groundedChecker { get { if (_groundedChecker == null) _groundedChecker = player.GetComponentInChildren<GroundedChecker>(); return _groundedChecker; } }
	
	private Transform _playerTrans;
	private Transform playerTrans { get { if (_playerTrans == null) _playerTrans = player.GetComponentInChildren<Character>().rootTransform; return _playerTrans; } }
	
	void Awake ()
	{
		RaycastHit hit;
		// Snaps inFrontPosition to floor found within 3 units straight down on floorLayer and sets
		// respawnPosition to that height; with no hit both stay where placed.
		if (Physics.Raycast(this.inFrontPosition.position, -Vector3.up, out hit, 3, this.floorLayer))
		{
			this.inFrontPosition.position = hit.point;
			this.respawnPosition.position = new Vector3(this.respawnPosition.position.x, hit.point.y, this.respawnPosition.position.z);
		}
		
		// Runs after the snap so the notifier follows the adjusted inFrontPosition.
		this.RecalculateNotifierPosition();
		
		// Moves the floor collider to the approach point's height, keeping its x and z.
		Vector3 floorPos = this.floorCollider.transform.position;
		Vector3 newFloorPos = new Vector3(floorPos.x, this.inFrontPosition.position.y, floorPos.z);
		this.floorCollider.transform.position = newFloorPos;
		
		// The player must already exist at Awake, since it is found here by its PlayerCharacter
		// tag.
		this.charAnim = this.player.GetComponentInChildren<CharacterAnimationSets>();
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "PlayerCharacter")
		{
			// Started by name so OnTriggerExit and the loop itself can stop it by name.
			StartCoroutine("MonitorInput");
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.tag == "PlayerCharacter")
		{
			doorNotifier.AssignDoor (null);
			StopCoroutine ("MonitorInput");
		}
	}
	
	private IEnumerator MonitorInput ()
	{
		bool assigned = false;
		while (true)
		{
			// While a cutscene runs, input is ignored and the prompt is not assigned.
			if (cutsceneManager.inCutscene)
			{
				yield return null;
				continue;
			}
			
			// Assigned once, so the prompt's fade-in is not restarted every frame.
			if (!assigned)
				doorNotifier.AssignDoor (this);
			assigned = true;
			// The button counts only on frames where isGroundedRaw holds; airborne frames yield
			// once more here and again below, so they wait two frames.
			if (groundedChecker.isGroundedRaw)
			{
				if (characterInputPlayer.GetButtonDown("TriggerDoor"))
				{
					EnterDoor();
					// Ends input monitoring once the entry has started; DoEnterDoor runs as its
					// own coroutine and keeps going.
					doorNotifier.AssignDoor (null);
					StopCoroutine ("MonitorInput");
				}
			}
			else
				yield return null;
			yield return null;
		}
	}
	
	private void EnterDoor ()
	{
		StartCoroutine ("DoEnterDoor");
	}
	
	private IEnumerator DoEnterDoor ()
	{
		GameEvents.OnGameStateEvent(GameEventType.PlayerEnterDoor);
		// This entry is removed only after connectedDoor.ReceivePlayer has added its own, so the
		// two registrations overlap rather than leave a gap.
		cutsceneManager.AddCutscene (this);
		
		charAnim.Blend("Running", 1f, 0f);
		
		yield return StartCoroutine (this.WalkToFrontOfDoor ());
		
		// The fade-out starts as the second walk begins, so the player walks into the door while
		// the screen darkens.
		Fader.FadeOut (this.fadeOutTime);
		
		yield return StartCoroutine (this.WalkFromTo (this.respawnPosition.position));
		
		// Waits frame by frame while the timer holds, waitAfterEnterTime seconds in all.
		Timer t = new Timer (this.waitAfterEnterTime);
		while (t)
			yield return null;
		
		this.connectedDoor.ReceivePlayer ();
		
		cutsceneManager.RemoveCutscene (this);
	}
	
	private IEnumerator WalkToFrontOfDoor ()
	{
		// Same steps as WalkFromTo, with inFrontPosition as the target.
		Vector3 toFrontOfDoor = this.inFrontPosition.position - this.playerTrans.position;
		// Turns to face the door over 0.2 seconds, then walks there at walkSpeed.
		Timer timer = new Timer (0.2f);
		Vector3 startFwd = this.playerTrans.forward;
		Vector3 targFwd = Math.FlattenY (toFrontOfDoor);
		while (timer)
		{
			this.playerTrans.forward = Vector3.Slerp (startFwd, targFwd, timer.progress);
			yield return null;
		}
		this.playerTrans.forward = targFwd;
		
		// The walk time uses the full offset measured before turning, height included: 6 units at
		// walkSpeed 3 take 2 seconds.
		float distance = toFrontOfDoor.magnitude;
		
		float duration = distance / walkSpeed;
		
		Vector3 startPos = this.playerTrans.position;
		Vector3 targPos = this.inFrontPosition.position;
		
		timer = new Timer (duration);
		while (timer)
		{
			this.playerTrans.position = Vector3.Lerp (startPos, targPos, timer.progress);
			yield return null;
		}
		
		// Set exactly at the end since the last lerp step may stop short of progress 1.
		this.playerTrans.position = targPos;
	}
	
	public void ReceivePlayer ()
	{
		// Called by the other door; registers its own cutscene entry before teleporting the player
		// to respawnPosition and walking them out.
		cutsceneManager.AddCutscene (this);
		
		RespawnManager.RepositionPlayer (this.respawnPosition);
		
		ExitDoor();
	}
	
	private void ExitDoor ()
	{
		StartCoroutine ("DoExitDoor");
	}
	
	private IEnumerator DoExitDoor ()
	{
		Fader.FadeIn (this.fadeInTime);
		
		yield return StartCoroutine (this.WalkFromTo (this.inFrontPosition.position));
		
		// Stops the running animation blended in by the entering door.
		this.charAnim.Stop("Running");
		
		cutsceneManager.RemoveCutscene (this);
		
		GameEvents.OnGameStateEvent(GameEventType.PlayerExitDoor);
	}
	
	private IEnumerator WalkFromTo (Vector3 endPosition)
	{
		Vector3 toNextPosition = endPosition - this.playerTrans.position;
		Vector3 startFwd = this.playerTrans.forward;
		// Facing ignores height, while the walk itself is a straight lerp in all three axes.
		Vector3 targFwd = Math.FlattenY (toNextPosition);
		
		Timer timer = new Timer (0.2f);
		while (timer)
		{
			this.playerTrans.forward = Vector3.Slerp (startFwd, targFwd, timer.progress);
			yield return null;
		}
		this.playerTrans.forward = targFwd;
		
		float distance = toNextPosition.magnitude;
		
		float duration = distance / this.walkSpeed;
		
		Vector3 startPos = this.playerTrans.position;
		Vector3 targPos = endPosition;
		
		timer = new Timer (duration);
		while (timer)
		{
			this.playerTrans.position = Vector3.Lerp (startPos, targPos, timer.progress);
			yield return null;
		}
		
		this.playerTrans.position = targPos;
	}
	
	void OnDrawGizmos ()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere (this.inFrontPosition.position, 0.3f);
		
		Gizmos.color = Color.green;
		Gizmos.DrawSphere (this.respawnPosition.position, 0.3f);
		
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere (this.notifierPosition, 0.2f);
		
		Gizmos.color = Color.green;
		// Arrow from this door's approach point to where connectedDoor places the player.
		GizmosUtils.DrawGradientArrow (this.inFrontPosition.position, this.connectedDoor.respawnPosition.position - this.inFrontPosition.position, 1, 3, Vector3.forward, Color.red, Color.green);
		
		Gizmos.color = Color.cyan;
		Bounds b = col.bounds;
		Vector3 center = b.center;
		Vector3 extremes = b.extents;
		// Outlines the minimum-z face of the collider bounds with two vertical edges and the top
		// edge, then repeats it 0.2 units further out at the sides and top.
		Vector3 a = new Vector3 (center.x + extremes.x, b.max.y, center.z - extremes.z);
		Vector3 b2 = new Vector3 (center.x + extremes.x, b.min.y, center.z - extremes.z);
		Vector3 c = new Vector3 (center.x - extremes.x, b.max.y, center.z - extremes.z);
		Vector3 d = new Vector3 (center.x - extremes.x, b.min.y, center.z - extremes.z);
		Gizmos.DrawLine(c,d);
		Gizmos.DrawLine(a,b2);
		Gizmos.DrawLine(c,a);
		
		float o = 0.2f;
		a += new Vector3 (o, o, 0);
		c += new Vector3 (-o, o, 0);
		b2 += new Vector3 (o, 0, 0);
		d += new Vector3 (-o, 0, 0);
		Gizmos.DrawLine(c,d);
		Gizmos.DrawLine(a,b2);
		Gizmos.DrawLine(c,a);
	}
}
