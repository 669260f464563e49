using System.IO;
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
}
