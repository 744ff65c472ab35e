/*
 * Attaches this object to the saddle limb of the object tagged Pegasus, optionally at Start. It
 * adds a LateMultiFollower on first use and tells it to follow that limb; both the saddle and the
 * follower are created lazily and cached.
 */
using UnityEngine;

public class PegasusMounter : MonoBehaviour 
{

    private Transform _saddle;

    public Transform saddle 
    {
        get
        {
            if (_saddle == null)
            {
                LimbLookup limbLookup = Hierarchy.GetComponentWithTag<LimbLookup>("Pegasus");
                // The limb is looked up by saddleLimbName on the first read only, so changing the
                // name later has no effect once a limb is cached.
                _saddle = limbLookup.GetLimb(saddleLimbName);
            }

            return _saddle;
        }
    }

    private Follower _follower;

    public Follower follower
    {
        get
        {
            if (_follower == null)
            {
                // Adds the component on first access; later reads reuse the same one.
                _follower = gameObject.AddComponent<LateMultiFollower>();
            }
            return _follower;
        }
    }

    public string saddleLimbName = "saddle";
    public bool mountOnStart = true;

    void Start()
    {
        if (mountOnStart) Mount();
    }

    public void Mount()
    {        
        follower.Follow(saddle);
    }

    public void Unmount()
    {
        follower.StopFollowing();
    }
}
