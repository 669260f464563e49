/// <summary>
/// A singleton that exposes the in-game popups to other code.
/// </summary>
public class PopupsManager : BaseGenericSingleton<PopupsManager>
{
    public InGamePopups inGamePopups;
}
