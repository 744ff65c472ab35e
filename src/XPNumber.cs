/*
 * A HUD number that adds no behaviour of its own to HUDNumber.
 */
using UnityEngine;

public class XPNumber : HUDNumber {
}
