/*
 * Creates navigation target objects and keeps them under one shared "AI Targets" GameObject, which
 * is made on first use and made again if it has been destroyed.
 */
using UnityEngine;

public static class AI_Targeting {
    private static Transform _groupingTransform;
    public static Transform groupingTransform {
        get {
            if (_groupingTransform == null) {
                GameObject go = new GameObject("AI Targets");
                _groupingTransform = go.transform;
            }

            return _groupingTransform;
        }
    }

    public static INavigationEntity CreateTarget(Vector3 pos) {
        GameObject go = new GameObject("Navigation target");
        INavigationEntity entity = go.AddComponent<NavigationEntity>();
        // Parenting goes through connectedTransform so every target appears under the shared
        // group.
        entity.connectedTransform.parent = groupingTransform;
        entity.position = pos;

        return entity;
    }
}
