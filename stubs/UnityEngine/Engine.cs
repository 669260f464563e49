// SKELETON (host API of the engine stand-in; the engine helper fills it)
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Stands in for what the Unity player does around the scripts: the frame loop, the scene loader, the screen and touch.
    public static class Engine
    {
        // Seconds one frame lasts (unscaled).
        public static float FrameTime = 0.05f;
        // Where label changes, logs and opened URLs are printed.
        public static TextWriter Output = Console.Out;
        // URLs passed to Application.OpenURL, in order.
        public static readonly List<string> OpenedUrls = new List<string>();
        // True once Application.Quit was called.
        public static bool QuitRequested { get; private set; }

        // A fresh world: destroys every object, time 0, timeScale 1, Resources read from resourcesPath,
        // persistentDataPath = dataPath (PlayerPrefs read from its file), runs every OnReset action.
        public static void Reset(string resourcesPath, string dataPath) { throw new NotImplementedException(); }
        // Stand-ins register the resetting of their static state here.
        public static void OnReset(Action action) { throw new NotImplementedException(); }
        // One frame: Awake/Start of new components, Update, coroutines.
        public static void Step() { throw new NotImplementedException(); }
        // Frames for that many seconds of unscaled time.
        public static void Run(float seconds) { throw new NotImplementedException(); }
        // Frames until done() (giving real I/O such as WWW a moment each frame) or maxSeconds of unscaled time; returns done().
        public static bool RunUntil(Func<bool> done, float maxSeconds) { throw new NotImplementedException(); }
        // Clicks the UIButton on the active object with that name (runs its onClick); false when there is none.
        public static bool Click(string objectName) { throw new NotImplementedException(); }
        // Sets a serialized field (any access) by name, as the scene loader does.
        public static void SetField(object target, string field, object value) { throw new NotImplementedException(); }
        // Sends OnApplicationPause(paused) to every component.
        public static void Pause(bool paused) { throw new NotImplementedException(); }
        // Makes the content of an asset bundle at path, as the engine's asset build would; AssetBundle.LoadFromFile(path) finds it.
        public static void AddAssetBundle(string path, params GameObject[] assets) { throw new NotImplementedException(); }
    }

    // Stands in for Unity's asset bundle: the assets the host built for a path.
    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path) { throw new NotImplementedException(); }
        public string[] GetAllAssetNames() { throw new NotImplementedException(); }
        public AssetBundleRequest LoadAssetAsync(string name) { throw new NotImplementedException(); }
        public void Unload(bool unloadAllLoadedObjects) { throw new NotImplementedException(); }
    }
}
