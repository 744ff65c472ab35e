/*
 * Exposes throttle and steering as Unity input axis values, read fresh on every access, from axis
 * names that can be set for each instance.
 */
using UnityEngine;

public class PegasusInput : MonoBehaviour 
{

    public float throttle
    {
        get { return Input.GetAxis(accelerationAxis); }
    }

    public float steering
    {
        get { return Input.GetAxis(steeringAxis); }
    }

    public string accelerationAxis = "Vertical";
    public string steeringAxis = "Horizontal";
    public string attackButton = "Fire1";
}
