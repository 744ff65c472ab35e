/*
 * On each TimeScaleChange event, enables the cloth only if time scale is above zero; a null cloth
 * is skipped.
 */
using UnityEngine;

public class DisableClothOnTimescale : MonoBehaviour
{
    public  Cloth       cloth;
	
    void Start()
    {        
		GameEvents.gameStateEvent.Subscribe( OnStateChange );
    }
	
	public	void	OnStateChange(GameEventType eventType)
	{
		if ( eventType == GameEventType.TimeScaleChange && cloth != null )
			cloth.enabled = Time.timeScale > 0;
	}
}
