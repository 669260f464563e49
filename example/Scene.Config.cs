using System.Reflection;

// Config and push: nothing in the scene; the ApplicationManager starts them. Static state is fresh per scene load.
public partial class Scene
{
    partial void BuildConfig()
    {
        typeof(OneSignalManager).GetProperty("UserId").SetValue(null, null);
        typeof(NotificationsSettings).GetField("defaultSettings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }
}
