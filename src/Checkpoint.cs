/*
 * When the player character enters it, raises CheckPointReached, saves respawnPosition and
 * disables its own collider. During a respawn it closes the fire door and shows the effect at
 * once. Otherwise it invokes onCheckpointReached and fades the effect in. Respawn state comes from
 * the StartRespawnPlayer and FinishRespawnPlayer events. Sorter orders checkpoints by ordering.
 */
using UnityEngine;
using System.Collections;

public class Checkpoint	: MonoBehaviour
{
    public  Transform           respawnPosition;
    public	MovableBlockCloser	fireDoor;
    public	CheckpointEffect	checkpointEffect;
    public	int					ordering;
	
	public	EventInfo			onCheckpointReached	= new EventInfo();
	
	/// <summary>
	/// True from StartRespawnPlayer until one frame after FinishRespawnPlayer.
	/// </summary>
	private	bool				respawning;
	
	private	Collider			_col;
    private	Collider			col {
		get {
			if ( _col == null )
				_col = collider;
			return _col;
		}
	}
    
    void Awake()
    {
		GameEvents.gameStateEvent.Subscribe( OnGameEvent );
    }
	
	void OnGameEvent( GameEventType eventType )
	{
		if ( eventType == GameEventType.StartRespawnPlayer )
			respawning = true;
		
		if ( eventType == GameEventType.FinishRespawnPlayer )
			StartCoroutine("WaitForFinishRespawn" );
	}
	
	IEnumerator WaitForFinishRespawn()
	{
		// Waiting a frame keeps respawning set through the frame FinishRespawnPlayer arrives in,
		// so a trigger entered in that same frame still takes the respawn branch.
		yield return null;
		respawning = false;
	}

    void OnTriggerEnter( Collider other )
    {
        if ( other.gameObject.tag=="PlayerCharacter" ) {
            GameEvents.OnGameStateEvent(GameEventType.CheckPointReached);
            
            // Assign checkpoint position so the player will respawn here.
            RespawnManager.SaveRespawnPosition( respawnPosition );
            
            // Disabling right away stops repeated contacts from firing it again; nothing here
            // turns it back on.
            col.enabled = false;
			
			if ( respawning ) {
                // if respawning, simulate a checkpoint reached to keep the door closed forever
                if ( fireDoor != null ) fireDoor.CloseOff();
				if ( checkpointEffect != null ) checkpointEffect.Show();

            } else {
                onCheckpointReached.Invoke();
                
                if ( checkpointEffect != null)
                    checkpointEffect.OnTriggered();
            }
        }
    }
    
    /// <summary>
    /// Comparison for sorting by ordering; for example, 1 against 3 gives a negative value, so a
    /// comes first.
    /// </summary>
    public static int Sorter( Checkpoint a, Checkpoint b )
    {
        return a.ordering.CompareTo( b.ordering );
    }
    
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        GizmosUtils.DrawArrowXY( respawnPosition.position + Vector3.up * 2, Vector3.down * 2, 1 );
        Gizmos.DrawSphere( respawnPosition.position, 0.5f );

        Gizmos.color = Color.yellow;
        Bounds bounds = col.bounds;
        Vector3 origin = bounds.center;
        Vector3 ext = bounds.extents;
        
        // These are the corners of col's bounds; the twelve lines below draw the min-z face, the
        // max-z face and the four edges that join them.
        Vector3 corner0 = new Vector3(origin.x + ext.x, bounds.max.y, origin.z - ext.z);
        Vector3 corner1 = new Vector3(origin.x + ext.x, bounds.min.y, origin.z - ext.z);
        Vector3 corner2 = new Vector3(origin.x - ext.x, bounds.max.y, origin.z - ext.z);
        Vector3 corner3 = new Vector3(origin.x - ext.x, bounds.min.y, origin.z - ext.z);
        
        Gizmos.DrawLine(corner2, corner3);
        Gizmos.DrawLine(corner0, corner1);
        Gizmos.DrawLine(corner2, corner0);
        Gizmos.DrawLine(corner3, corner1);
        
        Vector3 corner4 = new Vector3(origin.x + ext.x, bounds.max.y, origin.z + ext.z);
        Vector3 corner5 = new Vector3(origin.x + ext.x, bounds.min.y, origin.z + ext.z);
        Vector3 corner6 = new Vector3(origin.x - ext.x, bounds.max.y, origin.z + ext.z);
        Vector3 corner7 = new Vector3(origin.x - ext.x, bounds.min.y, origin.z + ext.z);
        
        Gizmos.DrawLine(corner6, corner7);
        Gizmos.DrawLine(corner4, corner5);
        Gizmos.DrawLine(corner6, corner4);
        Gizmos.DrawLine(corner7, corner5);
        
        
        Gizmos.DrawLine(corner2, corner6);
        Gizmos.DrawLine(corner0, corner4);
        Gizmos.DrawLine(corner3, corner7);
        Gizmos.DrawLine(corner1, corner5);
    }
}
