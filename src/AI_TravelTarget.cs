/*
 * Navigation entity whose transform either sits at a fixed point, with y flattened, or follows
 * another transform. SetTo drops any follow and places it at the given point; LockOn makes Update
 * copy the followed transform's flattened position each frame. LockOff stops following and leaves
 * the transform where it last was.
 */
using UnityEngine;

public class AI_TravelTarget : NavigationEntity {
    private Transform transformToFollow;

    private Transform _trans;
    private Transform trans {
        get {
            if (_trans == null) {
                _trans = transform;
            }
            return _trans;
        }
    }

    public void LockOn(Transform transformToFollow) {
        this.transformToFollow = transformToFollow;
    }
    public void LockOff() {
        transformToFollow = null;
    }

    public void SetTo(Vector3 position) {
        LockOff();
        SetPosition(Math.FlattenY(position));
    }

    /// <summary>
    /// The position is updated before base.Update so the base logic works with this frame's
    /// position.
    /// </summary>
    protected override void Update() {
        if (transformToFollow != null) {
            SetPosition(Math.FlattenY(transformToFollow.position));
        }
        base.Update();
    }

    private void SetPosition(Vector3 position) {
        trans.position = position;
    }
}
