/*
 * Serializable rotation data: pivot mode, normalized pivot point and angle.
 */
using UnityEngine;

[System.Serializable]
public class RotationSettings {
    public PivotType type = PivotType.fixedAlign;
    public Vector2 pivot = new Vector2(0.5f, 0.5f);
    public float angle = 0;
}
