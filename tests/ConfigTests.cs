/*
 * Covers the game's configuration paths: downloading a newer game config, falling back to the
 * config in resources and to prefs for profiles, OneSignal registration and notification commands,
 * notification texts, the asset bundle config with its preload at start, and the localization XML
 * format. Server tests point Configuration.Instance.configServer at a local folder built by
 * MakeServer and reached through a file: URL. They then advance the engine with Engine.RunUntil
 * until the expected version or analytics event shows. The data folder given to Scene.Build is
 * where the checks look for the extracted config and saved profiles.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Assets.Scripts.Controllers.AssetBundles;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class ConfigTests
{
    /// <summary>
    /// Every entry in the test zip holds this text, so a config read back can be compared with it.
    /// </summary>
    const string Exp = "{\"from\":\"server\"}";

    // A config server folder (file: URL): game_config.json names version 1000 and its zip, which holds exp.bytes
    // and an entry that would leave the extraction folder.
    static string MakeServer()
    {
        string server = TestScene.NewDataPath();
        File.WriteAllText(Path.Combine(server, "game_config.json"),
            "{\"AndroidGameConfigVersion\":\"1000\",\"AndroidGameConfigPath\":\"gc.zip\"}");
        using (var zip = new ZipOutputStream(File.Create(Path.Combine(server, "gc.zip"))))
        {
            foreach (string name in new[] { "exp.bytes", "../escaped.bytes" })
            {
                zip.PutNextEntry(new ZipEntry(name));
                byte[] bytes = Encoding.UTF8.GetBytes(Exp);
                zip.Write(bytes, 0, bytes.Length);
            }
        }
        // The trailing slash lets the client append names such as game_config.json, as the failure
        // URL checked below shows.
        return new Uri(server).AbsoluteUri + "/";
    }

    static string ReadAll(MemoryStream stream)
    {
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    [Fact]
    public void NewerGameConfigIsDownloadedExtractedAndThenRead()
    {
        string data = TestScene.NewDataPath();
        Scene.Build(data);
        Configuration.Instance.configServer = MakeServer();

        // RunUntil tells whether the condition came true within the seconds given; the stored
        // version reaching 1000 marks the download as done.
        Assert.True(Engine.RunUntil(() => PersistenceManager.GetInt("GameConfigVersion", 0) == 1000, 10));
        // Proves that the ../ entry was not written into the data folder.
        Assert.False(File.Exists(Path.Combine(data, "escaped.bytes")));
        // With the downloaded version in place, the factory reads from files, and exp comes from
        // the extracted exp.bytes.
        var provider = Assert.IsType<FileBasedConfigProfider>(new UnityConfigProviderFactory().CreateProvider());
        Assert.Equal(Exp, ReadAll(provider.GetConfigByName("exp")));
    }

    [Fact]
    public void NothingIsFetchedWithoutNetworkAndFailedDownloadsAreReported()
    {
        // The missing/ folder does not exist, so any download from it fails.
        string missing = MakeServer() + "missing/";
        Scene.Build(TestScene.NewDataPath());
        Configuration.Instance.configServer = missing;
        Application.internetReachability = NetworkReachability.NotReachable;
        // Offline, no failure is reported within a second, which shows that no download was tried.
        // A new scene with the network on then reports the failed URL in full.
        Assert.False(Engine.RunUntil(() => Analytic.Events.Exists(e => e.StartsWith("Failed to load game config")), 1));

        Scene.Build(TestScene.NewDataPath());
        Configuration.Instance.configServer = missing;
        Assert.True(Engine.RunUntil(() => Analytic.Events.Contains("Failed to load game config from url " + missing + "game_config.json"), 10));
    }

    [Fact]
    public void ConfigComesFromResourcesUnlessAValidDownloadIsThereAndProfilesFallBackToPrefs()
    {
        string data = TestScene.NewDataPath();
        Scene.Build(data);
        // A stored version above the built-in one, with no downloaded files behind it, still
        // leaves the factory on resources.
        PersistenceManager.SetInt("GameConfigVersion", Configuration.Instance.gameConfigVersion + 1);
        var provider = Assert.IsType<ResourcesConfigProfider>(new UnityConfigProviderFactory().CreateProvider());
        Assert.NotNull(provider.GetConfigByName("exp"));
        // An unknown name gives null and records an analytics event.
        Assert.Null(provider.GetConfigByName("missing"));
        Assert.Contains("Failed to load configuration file", Analytic.Events);

        // The profile is saved to a file in the data folder. Once that file is gone, GetProfile
        // falls back to a Base64 copy kept in prefs under the same key.
        provider.SaveProfile(new MemoryStream(Encoding.UTF8.GetBytes("saved")), "profile");
        Assert.Equal("saved", ReadAll(provider.GetProfile("profile")));
        File.Delete(Path.Combine(data, "profile"));
        PersistenceManager.SetString("profile", Convert.ToBase64String(Encoding.UTF8.GetBytes("kept")));
        Assert.Equal("kept", ReadAll(provider.GetProfile("profile")));
    }

    [Fact]
    public void OneSignalTagsTheDeviceAndOpenedNotificationsReachTheGame()
    {
        var log = new StringWriter();
        Engine.Output = log;
        var dataPath = TestScene.NewDataPath();
        TestScene.Start(dataPath);
        Assert.True(OneSignal.Registered);
        Assert.Equal(Configuration.Instance.oneSignalAppId, OneSignal.AppId);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, OneSignal.Tags["DeviceUniqueIdentifier"]);
        Assert.Equal(Configuration.Instance.applicationVersion, OneSignal.Tags["ApplicationVersion"]);
        Assert.Equal(OneSignalManager.UserId, OneSignal.Tags["UserId"]);

        // The commands apply in order: level 4 and 1000 coins, then 250 more, which gives 1250.
        OneSignal.OpenNotification(new Dictionary<string, object> { { "SetLevel", "4" }, { "SetCoins", "1000" } });
        OneSignal.OpenNotification(new Dictionary<string, object> { { "AddCoins", "250" } });
        Assert.Equal(1250, GameLogicAdapter.GameBalance);

        // AddLevel takes the level from 4 to 6, while the unreadable AddCoins value is logged as a
        // failure.
        OneSignal.OpenNotification(new Dictionary<string, object> { { "AddLevel", "2" }, { "AddCoins", "lots" } });
        Assert.Equal(6, GameLogicAdapter.CurrentLevel);
        Assert.Contains("Failed to read oneSignal's Notification message", log.ToString());
        Assert.Contains("OneSignal_NotificationReceived", log.ToString());

        // The player id stays with the install.
        var userId = OneSignalManager.UserId;
        TestScene.Start(dataPath);
        Assert.Equal(userId, OneSignalManager.UserId);
        Engine.Output = Console.Out;
    }

    /// <summary>
    /// Finds no tag at all, so the manager has to use NotificationsSettings.Default.
    /// </summary>
    class NoTags : ITagConfigProvider
    {
        public bool TryGetObjectByTag<T>(string tag, out T value) { value = default(T); return false; }
        public T GetObjectByTag<T>(string tag) { return default(T); }
    }

    [Fact]
    public void NotificationTextsComeFromTagOrDefaultsWithTheAppName()
    {
        TestScene.Start();
        string name = Configuration.Instance.applicationNameForDialogs;
        var settings = ResourcesManager.Instance.GetObjectByTag<NotificationsSettings>("NotificationsSettings");
        string text1, text2;
        new NotificationsManager(ResourcesManager.Instance).GetNotificationTexts(out text1, out text2);
        // Tag texts carry {0} for the app name, and each result must be one of the configured
        // texts with the name filled in.
        Assert.Contains(text1, Array.ConvertAll(settings.NotificationTexts1, t => t.Replace("{0}", name)));
        Assert.Contains(text2, Array.ConvertAll(settings.NotificationTexts2, t => t.Replace("{0}", name)));

        new NotificationsManager(new NoTags()).GetNotificationTexts(out text1, out text2);
        // With no tag, the first default of each list is used; only the second text is checked
        // with the name filled in.
        Assert.Equal(NotificationsSettings.Default.NotificationTexts1[0], text1);
        Assert.Equal(NotificationsSettings.Default.NotificationTexts2[0].Replace("{0}", name), text2);
    }

    [Fact]
    public void BundleConfigKeepsFirstOfEachNameSortsAndLocalizes()
    {
        var config = JsonConvert.DeserializeObject<AssetBundlesConfigData>(
            "{\"AssetBundles\":[{\"Name\":\"b\",\"Path\":\"b1\"},{\"Name\":\"a\",\"Path\":\"a1\"},{\"Name\":\"b\",\"Path\":\"b2\"}]," +
            "\"LocalizationAssetBundles\":[{\"Name\":\"loc\",\"Path\":\"loc/{0}\",\"Languages\":\"en,de\"},{\"Name\":\"loc\",\"Path\":\"x\"}]," +
            "\"SceneBundles\":[{\"Name\":\"s2\",\"Path\":\"s2\"},{\"Name\":\"s1\",\"Path\":\"s1\"}]}");
        // Cleanup keeps the first entry of each name, dropping b2 and the second loc; Sort then
        // puts a before b and s1 before s2.
        config.Cleanup();
        config.Sort();
        Assert.Equal(new[] { "a1", "b1" }, config.AssetBundles.ConvertAll(b => b.Path));
        Assert.Equal(new[] { "s1", "s2" }, config.SceneBundles.ConvertAll(b => b.Path));
        Assert.Throws<InvalidOperationException>(() => Assert.Single(config.LocalizationAssetBundles).GetBundlePath());
    }

    [Fact]
    public void ConfiguredBundlesArePreloadedAtStartInTheLanguageTheySupportSoTheirOffersShow()
    {
        // Listing the current culture's language makes the localized bundle usable here.
        // AddAssetBundle then provides texts_ plus the locale SlibBridge reports, which fills the
        // {0} in its path.
        var resources = TestScene.ResourcesWith("{ \"AssetBundles\": { \"AssetBundles\": [{ \"Name\": \"store\", \"Path\": \"offers/store.bundle\" }], " +
            "\"LocalizationAssetBundles\": [{ \"Name\": \"texts\", \"Path\": \"texts_{0}\", \"Languages\": \"zz,en," +
            CultureInfo.CurrentCulture.TwoLetterISOLanguageName + "\" }] } }");
        Scene.Build(TestScene.NewDataPath(), resources);
        Engine.AddAssetBundle("texts_" + SlibBridge.Instance.GetLocale());
        Engine.Run(0.5f);
        var bundles = ResourcesManager.Instance.assetsBundlesManager;

        // After half a second, neither configured bundle still needs a preload, and the store that
        // BuyCoinsButton opens shows its close button.
        Assert.False(bundles.IsNeedToPreloadAssetBundle("http://localhost/texts.bundle"));
        Assert.False(bundles.IsNeedToPreloadAssetBundle("offers/store.bundle"));
        Engine.Click("BuyCoinsButton");
        Engine.Run(1f);
        Assert.NotNull(GameObject.Find("StoreClose"));
    }

    [Fact]
    public void LocalizationXmlDeserializes()
    {
        string xml = "<main><Group><record audio=\"hi.ogg\"><key>HI</key><text>Hello</text><prefab>Hi</prefab></record></Group></main>";
        // The audio attribute maps to Audio, and the key, text and prefab elements map to Key,
        // TextValue and Prefab.
        var data = (LocalizationData)new XmlSerializer(typeof(LocalizationData)).Deserialize(new StringReader(xml));
        LocalizationData.Group.Record record = Assert.Single(Assert.Single(data.Groups).Records);
        Assert.Equal(new[] { "HI", "Hello", "Hi", "hi.ogg" }, new[] { record.Key, record.TextValue, record.Prefab, record.Audio });
    }
}
