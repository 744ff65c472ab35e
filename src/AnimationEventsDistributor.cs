using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Animation/Player Animation Events")]
public class AnimationEventsDistributor : MonoBehaviour {
    public SendMessageOptions mode = SendMessageOptions.DontRequireReceiver;
    public List<DistributionDescription> entries = new List<DistributionDescription>();

    private Dictionary<string, List<GameObject>> indexed = new Dictionary<string, List<GameObject>>();

    private void Start() {
        foreach (DistributionDescription desc in entries) {
            // Each identifier may appear only once; a duplicate in the inspector list makes
            // Dictionary.Add throw here. One added through Add before Start is indexed already.
            // The list is stored by reference, so later merges through Add also change the
            // serialized entry.
            if (indexed.ContainsKey(desc.identifier) && indexed[desc.identifier] == desc.forwardTo) {
                continue;
            }
            indexed.Add(desc.identifier, desc.forwardTo);
        }
    }

    /// <summary>
    /// forward the event to an new list of gameobjects
    /// 
    /// </summary>
    /// <param name="identifier">Identifier.</param>
    /// <param name="forwardTo">Forward to.</param>
    public bool Add(string identifier, params GameObject[] forwardTo) {
        // Wraps the objects in a new description and defers to the merging overload.
        DistributionDescription desc = new DistributionDescription(identifier, forwardTo);
        return Add(desc);
    }

    /// <summary>
    /// forward the event to an already existing identifier
    /// 
    /// </summary>
    /// <param name="desc">Desc.</param>
    public bool Add(DistributionDescription desc) {
        // this identifier doesn't exist yet, so no merge required
        if (!indexed.ContainsKey(desc.identifier)) {
            // New identifiers are appended to the serialized list as well, so the list and the
            // index stay in step.
            entries.Add(desc);
            indexed.Add(desc.identifier, desc.forwardTo);
            return true;
        }

        // merge the (new) gameobjects with the currently existing list
        List<GameObject> existing = indexed[desc.identifier];
        // Returns true only if at least one object was not already a receiver; adding only known
        // objects returns false.
        bool updated = false;
        foreach (GameObject go in desc.forwardTo) {
            if (!existing.Contains(go)) {
                updated = true;
                existing.Add(go);
            }
        }
        return updated;
    }

    public void Forward(string func) {
        // Events with no registered identifier are dropped silently.
        if (!indexed.ContainsKey(func)) {
            return;
        }

        List<GameObject> gameObjects = indexed[func];
        foreach (GameObject go in gameObjects) {
            // The event name doubles as the method name called on every receiver.
            go.SendMessage(func, mode);
        }
    }
}
