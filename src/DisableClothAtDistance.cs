/*
 * Each frame enables the cloth only while the main camera is closer than minCameraDistance. While
 * time scale is zero the whole component is disabled, which stops these checks and leaves the
 * cloth as it was.
 */
using UnityEngine;

public class DisableClothAtDistance : MonoBehaviour
{

	private Transform       _cameraTrans;
    private Transform       cameraTrans
    {
        get { 
            if(_cameraTrans==null)  _cameraTrans=Camera.main.transform;
            return _cameraTrans; 
        }
    }

    private Transform       _trans;
    private Transform       trans
    {
        get { 
            if(_trans==null)  _trans=transform;
            return _trans; 
        }
    }

	public float    minCameraDistance	= 50;
	
	private float    sqrCamDist;
	
	public  Cloth       cloth;

    void Start()
    {
        // Squared once to compare with sqrMagnitude; the default 50 gives 2500.
        sqrCamDist = minCameraDistance * minCameraDistance;
		
		GameEvents.gameStateEvent.Subscribe( OnStateChange );
    }
	
	public	void	OnStateChange(GameEventType eventType)
	{
		if ( eventType == GameEventType.TimeScaleChange )
			enabled = Time.timeScale > 0;
	}

    void Update()
    {
        float sqrDist = (trans.position - cameraTrans.position).sqrMagnitude;

        cloth.enabled = (sqrDist < sqrCamDist);
    }
}
