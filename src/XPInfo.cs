/// <summary>
/// Payload of GameEvents.xpEvent.
/// </summary>
public class XPInfo {
}
