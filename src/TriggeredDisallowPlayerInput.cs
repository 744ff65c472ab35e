/// <summary>
/// Calls TogglePegasusMode.DisallowPegaToggle each time this event is triggered.
/// </summary>
public class TriggeredDisallowPlayerInput :  TriggeredEvent {
    public override void Trigger() {
        TogglePegasusMode.DisallowPegaToggle();
    }
}
