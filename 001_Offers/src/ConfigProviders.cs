/*
 * Loads named configuration streams and stored player profiles. ConfigProvider prefixes each name
 * with a subfolder and hands the read to GetConfig, which each subclass implements. One subclass
 * reads "<folder><name>.bytes" from disk, and the other loads a TextAsset from Unity Resources
 * under "config/". Profiles come from a file in the persistent data folder, with a base64 string
 * in PersistenceManager as a fallback, and are saved only as files. A null stream means not found.
 */
using GameLogic;
using System;

using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using UnityEngine;

public abstract class ConfigProvider : IIOService
{
    /// <summary>
    /// This is joined directly to names, so it must end with a separator; "config/" + "exp" gives
    /// "config/exp".
    /// </summary>
    protected readonly string subfolder;
    protected string persistentFolder;

    protected abstract MemoryStream GetConfig(string path);

    protected ConfigProvider(string subfolder)
    {
        this.subfolder = subfolder;
        persistentFolder = Application.persistentDataPath + "/";
    }

    /// <summary>
    /// Debug variant: returns null silently, without the analytics event the other overloads send.
    /// </summary>
    public MemoryStream GetDebugConfigByName(string name)
    {
        return GetConfig(subfolder + name);
    }

    public MemoryStream GetConfigByName(string name)
    {
        MemoryStream stream = GetConfig(subfolder + name);
        if (stream == null)
        {
            Analytic.SendEvent("Failed to load configuration file", Analytic.Status.GenericError);
        }

        return stream;
    }

    public MemoryStream GetConfigByName(string path, string name)
    {
        // With subfolder "config/", path "levels" and name "l1", the result is "config/levels/l1".
        MemoryStream stream = GetConfig(subfolder + path + "/" + name);
        if (stream == null)
        {
            Analytic.SendEvent("Failed to load configuration file", Analytic.Status.GenericError);
        }

        return stream;
    }

    private MemoryStream GetProfileFromPersistenceManager(string sessionName)
    {
        // A missing or empty value returns null. Malformed base64 makes Convert.FromBase64String
        // throw FormatException out of this method.
        string base64 = PersistenceManager.GetString(sessionName, null);

        if (!string.IsNullOrEmpty(base64))
        {
            byte[] bytes = Convert.FromBase64String(base64);
            return new MemoryStream(bytes);
        }

        return null;   
    }

    public MemoryStream GetProfile(string sessionName)
    {
        MemoryStream gameProfile;
        string gamePath = persistentFolder + sessionName;
        // A file on disk takes precedence over the stored string. Because SaveProfile writes only
        // files, the file wins once a profile has been saved.
        if (File.Exists(gamePath))
        {
            byte[] bytes = File.ReadAllBytes(gamePath);
            gameProfile = new MemoryStream(bytes);
        }
        else
        {
            gameProfile = GetProfileFromPersistenceManager(sessionName);
        }

        return gameProfile;
    }

    public void SaveProfile(MemoryStream fs, string sessionName)
    {
        byte[] bytes = fs.ToArray();
        string path = persistentFolder + sessionName;
        // WriteAllBytes replaces any existing file for this session name.
        File.WriteAllBytes(path, bytes);
    }
}

public class FileBasedConfigProfider : ConfigProvider
{
    public FileBasedConfigProfider(string folder)
        : base(folder)
    {
    }

    protected override MemoryStream GetConfig(string path)
    {
        // The extension is appended here, so callers pass names without it.
        path += ".bytes";
        if (File.Exists(path))
        {
            byte[] bytes = File.ReadAllBytes(path);
            return new MemoryStream(bytes);
        }

        return null;
    }
}

public class ResourcesConfigProfider : ConfigProvider
{
    public ResourcesConfigProfider()
        : base("config/")
    {
    }

    protected override MemoryStream GetConfig(string path)
    {
        // Resources.Load takes a path without an extension and returns null when no asset matches.
        var file = Resources.Load<TextAsset>(path);
        if (file != null)
        {
            return new MemoryStream(file.bytes);
        }

        return null;
    }
}
