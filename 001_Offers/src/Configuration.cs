/*
 * Deserializes the JSON text asset "Configuration" from Resources the first time Instance is read;
 * every later read returns that same object. Fields are filled by name from the JSON keys, and
 * androidPlatform accepts the enum's name or number.
 */
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The application's settings, read once from Resources/Configuration.json. Server addresses are settings too.
/// </summary>
public class Configuration
{
    private static Configuration instance;

    public string bundleIdentifier;
    public string applicationNameForDialogs;
    public string applicationVersion;
    public int gameConfigVersion;
    public string configServer;
    public string appNextFullscreenVideoPlacementId;
    public string appNextInterstitialPlacementId;
    public string appNextRewardedVideoPlacementId;
    public string applovinSdkKey;
    public string vungleId;
    public string unityAdsGameId;
    public string supportEmail;
    public AndroidPlatform androidPlatform;
    public string oneSignalAppId;

    public static Configuration Instance
    {
        get
        {
            if (instance == null)
            {
                // Resources.Load returns null for a missing asset, and reading .text from it then
                // throws.
                instance = JsonConvert.DeserializeObject<Configuration>(Resources.Load<TextAsset>("Configuration").text);
            }
            return instance;
        }
    }
}
