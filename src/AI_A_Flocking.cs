/*
 * Exposes the navigation entity's isActive flag as enableFlocking, so switching flocking on or off
 * toggles that entity.
 */
using UnityEngine;

public class AI_A_Flocking : AI_Action {
    public NavigationEntity navigationEntity;
    public bool enableFlocking {
        get {
            return navigationEntity.isActive;
        }
        set {
            navigationEntity.isActive = value;
        }
    }
}
