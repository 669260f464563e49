using System;
using System.IO;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;
using UnityEngine;

// Builds the scene as the example does, in a data folder of its own.
public static class TestScene
{
    public static string NewDataPath()
    {
        var path = Path.Combine(Path.GetTempPath(), "offers-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(path);
        return path;
    }

    public static Scene Start(string dataPath = null)
    {
        var scene = Scene.Build(dataPath ?? NewDataPath());
        Engine.Step();
        return scene;
    }

    // Starts with a copy of the shipped Resources whose tag config and game config ("exp") take these JSON values.
    public static Scene StartWith(string tagConfig, string gameConfig = "{}")
    {
        var scene = Scene.Build(NewDataPath(), ResourcesWith(tagConfig, gameConfig));
        Engine.Step();
        return scene;
    }

    public static string ResourcesWith(string tagConfig, string gameConfig = "{}")
    {
        var resources = NewDataPath();
        foreach (var file in Directory.GetFiles(Scene.ResourcesPath, "*", SearchOption.AllDirectories))
        {
            var copy = Path.Combine(resources, Path.GetRelativePath(Scene.ResourcesPath, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        Merge(Path.Combine(resources, "TagConfig.json"), tagConfig);
        Merge(Path.Combine(resources, "config", "exp.bytes"), gameConfig);
        return resources;
    }

    // The integer a query answers from the offers database of the running game.
    public static long Count(string sql)
    {
        using (var connection = new SqliteConnection("Data Source=" + Path.Combine(Application.persistentDataPath, "offers.db")))
        {
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = sql;
            return Convert.ToInt64(command.ExecuteScalar());
        }
    }

    static void Merge(string file, string values)
    {
        var json = JObject.Parse(File.ReadAllText(file));
        json.Merge(JObject.Parse(values), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
        File.WriteAllText(file, json.ToString());
    }
}
