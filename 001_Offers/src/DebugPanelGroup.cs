/// <summary>
/// Groups of the debug panel; offers is the only group.
/// </summary>
public enum DebugPanelGroup
{
    Offers,
}
