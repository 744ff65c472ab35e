/*
 * Each footstep action runs the base behaviour first and then shakes the camera by shakePower. The
 * camera control is found by its tag and the shaker among that control's children. Both are looked
 * up on first use and cached.
 */
using UnityEngine;
public class CharacterFootstepShake : CharacterFootstepAction {
    CameraControl _control;
    CameraShaker _shaker;
    public float shakePower = 0.1f;

    public CameraControl control {
        get {
            if(_control == null) {
                _control = Hierarchy.GetComponentWithTag<CameraControl>();
            }
            return _control;
        }
    }

    public CameraShaker shaker {
        get {
            if(_shaker == null) {
                _shaker = control.GetComponentInChildren<CameraShaker>();
            }
            return _shaker;
        }
    }

    protected override void DoAction() {
        base.DoAction();
        Shake();
    }

    protected void Shake() {
        shaker.Shake(shakePower);
    }
}
