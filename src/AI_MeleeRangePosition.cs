/*
 * Marks a spot that one navigation entity at a time can occupy. ClaimPosition takes it when it is
 * free or already held by the claimant and logs an error otherwise; FreePosition clears it only
 * for the current occupant. CreateMeleeRangePosition builds a new GameObject at a point, carrying
 * this component and a NavigationEntity placed there.
 */
using UnityEngine;

public class AI_MeleeRangePosition : MonoBehaviour {
    public NavigationEntity occupant;
    public bool available {
        get {
            return occupant == null;
        }
    }

    public NavigationEntity navigator;

    public void FreePosition(NavigationEntity claimant) {
        // Only the current occupant may free the spot; any other caller, including one when the
        // spot is empty, gets an error and the occupant stays.
        if (occupant == claimant) {
            occupant = null;
        } else {
            Debug.LogError("NavigationEntity '" + claimant + "' tries to liberate a Position that he does not occupy!", claimant.connectedGameObject);
        }
    }

    public void ClaimPosition(NavigationEntity claimant) {
        // Claiming again as the same occupant is allowed and changes nothing.
        if (occupant != null && occupant != claimant) {
            Debug.LogError("NavigationEntity '" + claimant + "' tries to claim a Position that is already occupied by '" + occupant + "!", claimant.connectedGameObject);
        } else {
            occupant = claimant;
        }
    }

    public static AI_MeleeRangePosition CreateMeleeRangePosition(Vector3 position) {
        GameObject go = new GameObject("MeleeRangePosition");
        go.transform.position = position;
        AI_MeleeRangePosition p = go.AddComponent<AI_MeleeRangePosition>();
        p.navigator = go.AddComponent<NavigationEntity>();
        // The navigator's position is set as well, alongside the GameObject's.
        p.navigator.position = position;

        return p;
    }
}
