/*
 * Debug overlay that draws a snapshot of the level from an overview camera and marks the player's
 * position on it. Start disables both the component and the camera and reads showMap from
 * debug.json.txt. Only if that is set does it wait for the fade to clear, render the camera for
 * one frame, and let M toggle the overlay. CheckToggle keeps running while the component is
 * disabled, because disabling a MonoBehaviour stops OnGUI but not its coroutines.
 */
using System.Collections;
using UnityEngine;

public class OverviewDebugger : MonoBehaviour
{
	
	public Camera overviewCamera;
	public RenderTexture overviewTexture;
	
	public Texture2D playerIcon;
	
	public string displayAreaElement;
	public string playerIconElement;
	
	public Transform player
	{
		get
		{
			if (_player == null)
			{
				_player = GameObject.FindGameObjectWithTag("PlayerCharacter").transform;
			}
			
			return _player;
		}
	}
	
	Transform _player;

	IEnumerator Start()
	{
		this.enabled = false;
		overviewCamera.enabled = false;
		
		SimpleConfigReader scr = new SimpleConfigReader("debug.json.txt");
		yield return scr.WaitForData();
		
		if (scr.data.Read("showMap", false))
		{
			yield return StartCoroutine( WaitForFader() );
			
			StartCoroutine( TakeSnapshot() );
			StartCoroutine( CheckToggle() );
		}
	}
	
	void OnGUI()
	{
		GUI.color = new Color(1f, 1f, 1f, .5f);
		
		//Display whole map
		Rect r = Master2D.Rectangle(displayAreaElement);
		GUI.DrawTexture(r, overviewTexture);
		
		//Player is in viewport space - render it over the map
		Vector3 pPos = overviewCamera.WorldToViewportPoint(player.position);
		
		Rect pr = Master2D.Rectangle(playerIconElement);
		
		pr.x = r.x + r.width * pPos.x - (pr.width * .5f);
		// GUI y grows downward while viewport y grows upward, hence 1 - y. For a 200x200 area at
		// the origin and a 10x10 icon, viewport (0.5, 0.25) places the icon at (95, 145).
		pr.y = r.y + r.height * (1f - pPos.y) - (pr.height * .5f);
		
		GUI.color = Color.white;
		GUI.DrawTexture(pr, playerIcon);
	}
	
	IEnumerator CheckToggle()
	{
		while (true)
		{
			if (Input.GetKeyDown(KeyCode.M))
			{
				this.enabled = !this.enabled;
			}
			yield return null;
		}
	}
	
	IEnumerator WaitForFader()
	{
		while (Fader.color.a > 0f) { yield return null; }
	}
	
	IEnumerator TakeSnapshot()
	{
		overviewCamera.enabled = true;
		yield return null;
		overviewCamera.enabled = false;
	}
	
}
