/*
 * Each frame, turns the object about its up axis by steering and moves it forward at a speed set
 * by throttle.
 */
using UnityEngine;

public class PegasusMovementController : MonoBehaviour 
{

    public PegasusInput input;

    public float defaultMoveSpeed = 5f;

    public float boost = 3f;
    public float brake = 3f;

    public float actualMoveSpeed
    {
        get 
        { 
            // Example with default 5, boost 3 and brake 3: throttle 1 gives 8, throttle -1 gives 2
            // and throttle 0 gives 5.
            float boostVal = input.throttle < 0f ? brake : boost;
            return defaultMoveSpeed + input.throttle * boostVal;
        }
    }

    public float rotationSpeed = 3f;
    
    private Transform _trans;

    public Transform trans
    {
        get
        {
            if (_trans == null)
            {
                _trans = transform;
            }
            return _trans;
        }
    }

    public void Update()
    {
        // Transform.Rotate takes degrees, so rotationSpeed is degrees per second at full steering.
        trans.Rotate(trans.up, rotationSpeed * Time.deltaTime * input.steering);
        trans.position = trans.position + trans.forward * actualMoveSpeed * Time.deltaTime;
    }
}
