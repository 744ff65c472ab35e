/*
 * Start raises StartCutScene, waits half a second, and cross-fades the camera system to
 * cameraScript over 2.5 seconds with ease-out. OnSafeDestroy removes camera layer 0 and cuts back
 * to the main script. It then re-enables player input, raises EndCutScene and calls
 * AllowPegaToggle.
 */
using UnityEngine;
using System.Collections;

public class CutsceneFireball : MonoBehaviour
{
	public	TargetedCameraScript		cameraScript;
	
	CameraControl	_camControl;
	
	IEnumerator Start()
	{
		_camControl = Hierarchy.GetComponentWithTag<CameraControl>( "CameraSystem" );

		GameEvents.OnGameStateEvent(GameEventType.StartCutScene);
		yield return new WaitForSeconds(0.5f);

		_camControl.CrossFade( cameraScript,2.5f,0,EasingType.easeOut, true );
	}
	
	void OnSafeDestroy()
	{
        _camControl.RemoveLayer(0);
        _camControl.HardCut(_camControl.mainScript, 0);
		
		CharacterInput charInput = Hierarchy.GetComponentWithTag<CharacterInput>( "PlayerCharacter" );
		charInput.EnableInput();
		
        GameEvents.OnGameStateEvent(GameEventType.EndCutScene);
		TogglePegasusMode.AllowPegaToggle();
	}
}
