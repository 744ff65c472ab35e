/// <summary>
/// Calls TogglePegasusMode.AllowPegaToggle each time this event is triggered.
/// </summary>
public class TriggeredAllowPegaToggle :  TriggeredEvent {
    public override void Trigger() {
        TogglePegasusMode.AllowPegaToggle();
    }
}
