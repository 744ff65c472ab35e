/*
 * Maps limb names to bone transforms. The dictionary is built from the inspector list on the first
 * GetLimb call, and unknown names return null.
 */
using UnityEngine;
using System.Collections.Generic;

public class LimbLookup : MonoBehaviour {
    [System.Serializable]
    public class Limb {
        public string name;
        public Transform bone;
    }
    
    public List<Limb> limbs;
    private Dictionary<string, Limb> limbLookup = new Dictionary<string, Limb>();
    private bool initialized;

    private void Initialize() {
        // The flag is set before the loop, so if a duplicate name makes Add throw, later calls do
        // not retry and the dictionary stays partly filled.
        initialized = true;

        foreach (Limb limb in limbs) {
            limbLookup.Add(limb.name, limb);
        }
    }

    public Transform GetLimb(string name) {
        if (!initialized) {
            Initialize();
        }
        
        if (limbLookup.ContainsKey(name)) {
            return limbLookup[name].bone;
        }
        return null;
    }
}
