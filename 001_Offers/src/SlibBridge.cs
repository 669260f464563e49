using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's bridge to the device. Its native side has no host here: the package name comes from the
/// Configuration, the locale from the system culture, and the rater opens the store page.
/// </summary>
public class SlibBridge : BaseGenericSingleton<SlibBridge>
{
    public const string STORE_PAGE_URL = "market://details?id=";

    public static string GetPackageName()
    {
        return Configuration.Instance.bundleIdentifier;
    }

    public static bool IsComponentReady()
    {
        return Instance != null;
    }

    public static void LaunchRater()
    {
        Application.OpenURL(STORE_PAGE_URL + GetPackageName());
    }

    public string GetLocale()
    {
        var culture = CultureInfo.CurrentCulture;
        return culture.Equals(CultureInfo.InvariantCulture) ? "en" : culture.TwoLetterISOLanguageName;
    }
}
