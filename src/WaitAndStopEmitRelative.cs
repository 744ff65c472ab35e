/*
 * Enables the velocity-based emission scaler when emission starts and disables it once emission
 * stops.
 */
using UnityEngine;

public class WaitAndStopEmitRelative : WaitAndStopEmit
{
	public EmitRelativeToVelocity emitRelative;
	
	protected override void OnStart()
	{
		base.OnStart();
		
		emitRelative.enabled = true;
	}
	
	protected override void OnStop()
	{
		base.OnStop();
		
		emitRelative.enabled = false;
	}

}
