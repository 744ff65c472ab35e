/*
 * Relays a named message by broadcasting it to a target object and its children; the target
 * defaults to the parent object.
 */
using UnityEngine;

[AddComponentMenu("Animation/Player Animation Events")]
public class PlayerAnimationEvents : MonoBehaviour {
    public GameObject forwardTo;

    private void Start() {
        if (forwardTo == null) {
            forwardTo = transform.parent.gameObject;
        }
    }
    
    public void Forward(string func) {
        forwardTo.BroadcastMessage(func, SendMessageOptions.DontRequireReceiver);
    }
}
