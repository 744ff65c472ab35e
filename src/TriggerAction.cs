/*
 * Base for trigger components: each trigger entry schedules OnTrigger after delay seconds, then
 * marks triggered. Cancel stops every pending delayed call.
 */
using System.Collections;

using UnityEngine;

public abstract class TriggerAction : MonoBehaviour
{
    public bool triggerOnce;
    public float delay;
    
    private Transform _trans;
    public Transform trans
    {
        get
        {
            if (_trans == null)
                _trans = transform;
            return _trans;
        }
    }
    
    public bool triggered {get; private set;}
	
	void OnTriggerEnter (Collider c)
	{
	    // With triggerOnce set, fires only the first time.
	    if (!(triggered && triggerOnce))
	        StartCoroutine ("TriggerDelayed", c);
	}
	
	private IEnumerator TriggerDelayed (Collider c)
	{
	    Timer t = new Timer (delay);
	    yield return t.Wait ();
	    
		OnTrigger (c);
		// Set only after OnTrigger, so entries during the delay still schedule further calls even
		// with triggerOnce.
		triggered = true;
	}
	
	public void Cancel ()
	{
	    StopCoroutine ("TriggerDelayed");
	}
	
	protected abstract void OnTrigger (Collider c);
}
