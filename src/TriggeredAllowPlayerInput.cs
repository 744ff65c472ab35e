/// <summary>
/// When triggered, calls TogglePegasusMode.AllowPegaToggle, the same call the pega-toggle event
/// makes.
/// </summary>
public class TriggeredAllowPlayerInput :  TriggeredEvent {
    public override void Trigger() {
        TogglePegasusMode.AllowPegaToggle();
    }
}
