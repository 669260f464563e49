/*
 * Downloads newer game configuration archives and records which version is on disk. Load starts a
 * coroutine on the given MonoBehaviour that fetches a JSON version file from the configured
 * server. If the advertised version is newer than the saved one, it fetches the zip at the listed
 * path, extracts its files into a per-version folder under persistent data, and only then stores
 * the new version number. HasValidLocalConfig is the read side: it accepts a downloaded folder
 * only when its version is above the built-in one and its exp.bytes exists. Failures are logged
 * and sent to analytics rather than thrown.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameConfigLoader
{
    /// <summary>
    /// Persistence key for the last version whose files were fully extracted.
    /// </summary>
    const string LAST_CONFIG_VERSION_KEY = "GameConfigVersion";
    readonly MonoBehaviour contextBehaviour;

    /// <summary>
    /// Set while parsing the version JSON; the same number is also carried in ConfigData.
    /// </summary>
    int configVersion;

    public GameConfigLoader(MonoBehaviour contextBehaviour)
    {
        this.contextBehaviour = contextBehaviour;
    }

    public static bool HasValidLocalConfig(out string dataFolder)
    {
        bool hasValidConfig = false;
        string path = string.Empty;

        int assignedVersion = Configuration.Instance.gameConfigVersion;
        // With nothing saved, the default equals the built-in version, so the comparison fails and
        // the bundled config is used.
        int lastConfigVersion = PersistenceManager.GetInt(LAST_CONFIG_VERSION_KEY, assignedVersion);
        if (lastConfigVersion > assignedVersion)
        {
            // Version 7 gives "<persistentDataPath>/gc7/"; the trailing slash lets exp.bytes be
            // appended directly.
            path = GetPersistentDataFolder(lastConfigVersion);

            if (Directory.Exists(path) && File.Exists(path + "exp.bytes"))
            {
                hasValidConfig = true;
            }
        }

        // Empty when no newer version is saved; it holds the folder path even when the folder or
        // exp.bytes is missing.
        dataFolder = path;
        return hasValidConfig;
    }

    public void Load()
    {
        string configFolder = Configuration.Instance.configServer;
        // Returns immediately; the download runs across frames on contextBehaviour, so that object
        // must stay active until it ends.
        contextBehaviour.StartCoroutine(LoadConfig(configFolder, "game_config.json"));
    }

    ConfigData GetConfigDataForCurrentPlatform(string configVersionJson)
    {
        ConfigData data = null;

        try
        {
            var dictionary = DataFromJson<Dictionary<string, string>>(configVersionJson);
            // Only these two keys are read. A missing key or a non-numeric version throws into the
            // catch, which reports the error and returns null.
            configVersion = int.Parse(dictionary["AndroidGameConfigVersion"]);
            string configPath = dictionary["AndroidGameConfigPath"];
            data = new ConfigData(configPath, configVersion);
        }
        catch (Exception exc)
        {
            ReportError("Failed to read game config version from json" + exc.Message);
        }

        return data;
    }

    static T DataFromJson<T>(string text)
    {
        JSONDataSerializer serializer = new JSONDataSerializer();

        return serializer.Deserialize<T>(text);
    }

    void ReportError(string errror)
    {
        Logger.LogError(errror);
        Analytic.SendEvent(errror, Analytic.Status.None);
    }

    int GetLastConfigVersion()
    {
        int assignedVersion = Configuration.Instance.gameConfigVersion;
        return PersistenceManager.GetInt(LAST_CONFIG_VERSION_KEY, assignedVersion);
    }

    IEnumerator LoadConfig(string configFolder, string configVersionsFileName)
    {
        // With no network, nothing is requested and nothing is reported.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            string configUrl = configFolder + configVersionsFileName;
            using (WWW www = new WWW(configUrl))
            {
                yield return www;
                if (www.error == null)
                {
                    ConfigData data = GetConfigDataForCurrentPlatform(www.text);
                    // Only a strictly newer version is downloaded; an equal or older one ends the
                    // coroutine here.
                    if (data != null && data.ConfigVersion > GetLastConfigVersion())
                    {
                        string url = configFolder + data.ConfigPath;
                        // Waiting on the nested coroutine keeps this using block open until the
                        // zip step finishes.
                        yield return contextBehaviour.StartCoroutine(LoadZipFile(url, data.ConfigVersion));
                    }
                }
                else
                {
                    ReportError("Failed to load game config from url " + configUrl);
                }
            }
        }
    }

    IEnumerator LoadZipFile(string configUrl, int version)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            using (WWW www = new WWW(configUrl))
            {
                yield return www;
                if (www.error == null)
                {
                    try
                    {
                        WriteConfigFilesToPersistentDataPath(www.bytes, version);
                        // The version is saved only after every file has been written. If
                        // extraction throws, the old version stays recorded, so a partly written
                        // folder for the new version is never selected.
                        SaveConfigVersion(version);
                    }
                    catch (Exception exc)
                    {
                        ReportError("Failed to read game config files from zip file " + exc.Message);
                    }
                }
                else
                {
                    ReportError("Failed to load game config files from url " + configUrl);
                }
            }
        }
    }

    static string GetPersistentDataFolder(int version)
    {
        return string.Format("{0}/gc{1}/", Application.persistentDataPath, version);
    }

    void WriteConfigFilesToPersistentDataPath(byte[] tagConfigZip, int version)
    {
        string folderPath = GetPersistentDataFolder(version);
        string fullFolderPath = Path.GetFullPath(folderPath);

        using (var memStream = new MemoryStream(tagConfigZip))
        {
            using (ZipInputStream s = new ZipInputStream(memStream))
            {
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    if (theEntry.IsFile)
                    {
                        string entryFileName = theEntry.Name;
                        string path = Path.Combine(folderPath, entryFileName);
                        // Skips any entry whose combined path resolves outside the version folder,
                        // such as a name beginning with "../".
                        if (!Path.GetFullPath(path).StartsWith(fullFolderPath, StringComparison.Ordinal))
                        {
                            continue;
                        }

                        string directory = Path.GetDirectoryName(path);
                        if (!string.IsNullOrEmpty(directory))
                        {
                            // Creates the subfolders needed by entries nested in directories.
                            Directory.CreateDirectory(directory);
                        }

                        // Reads the bytes of the current entry from the zip stream.
                        byte[] data = StreamUtils.GetBytesFromStream(s);
                        File.WriteAllBytes(path, data);
                    }
                }
            }
        }
    }

    void SaveConfigVersion(int version)
    {
        PersistenceManager.SetInt(LAST_CONFIG_VERSION_KEY, version);
        // Saving right after SetInt keeps the stored version in line with the folder just written.
        PersistenceManager.Save();
    }

    /// <summary>
    /// Immutable pair of the download path and version parsed from the JSON.
    /// </summary>
    private class ConfigData
    {
        public ConfigData(string configPath, int configVersion)
        {
            ConfigPath = configPath;
            ConfigVersion = configVersion;
        }

        public string ConfigPath { get; private set; }
        public int ConfigVersion { get; private set; }
    }
}
