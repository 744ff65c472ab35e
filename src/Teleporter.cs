/*
 * Debug teleporting, enabled only when the config's teleport value reads true. Tab moves the
 * player to the next checkpoint in Checkpoint.Sorter order, Shift+Tab to the previous one, and B
 * to minotaurLocation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Teleporter : MonoBehaviour
{
	private int currentTeleport = 0;
	
	public Transform minotaurLocation;
	
	private bool isFirst = true;
	
	private IEnumerator Start ()
	{
		SimpleConfigReader scr = new SimpleConfigReader ("debug.json.txt");
	
		yield return scr.WaitForData ();
		
		if (scr.data.Read ("teleport", false))
			StartCoroutine ("DoTeleporting");
	}
	
	private IEnumerator DoTeleporting ()
	{
		while (true)
		{
			// Waits for a frame where Tab or B went down; Tab wins if both did.
			while (!Input.GetKeyDown (KeyCode.Tab) && !Input.GetKeyDown (KeyCode.B))
				yield return null;
			
			if (Input.GetKeyDown (KeyCode.Tab))
			{
				List<Checkpoint> cps = Hierarchy.GetComponentsWithTag<Checkpoint>("Checkpoint");
				if (cps.Count > 0)
				{
					cps.Sort(Checkpoint.Sorter);
					
					// The first Tab press uses index 0 without stepping; later presses step with
					// Arrays.Cycle over the checkpoint count.
					if (!isFirst)
					{
						if (Input.GetKey (KeyCode.RightShift) || Input.GetKey (KeyCode.LeftShift))
							this.currentTeleport = Arrays.Cycle(this.currentTeleport - 1, cps.Count);
						else
							this.currentTeleport = Arrays.Cycle(this.currentTeleport + 1, cps.Count);
					}
					RespawnManager.RepositionPlayer (cps[this.currentTeleport].respawnPosition);
				
				
				}
				// Set even when no checkpoint exists, so the next press steps from
				// currentTeleport.
				isFirst = false;
			}
			else if (Input.GetKeyDown (KeyCode.B))
			{
				RespawnManager.RepositionPlayer (minotaurLocation.position, minotaurLocation.forward);
			}
			
			yield return null;
		}
	}
}
