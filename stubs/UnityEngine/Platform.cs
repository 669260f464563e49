// Stand-in for the Unity engine: time, touch input, application, device, log and player preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Driven by the frames of Engine.Step; there is no real clock.
    public static class Time
    {
        internal static double now;
        internal static double unscaledNow;

        public static float time
        {
            get { return (float)now; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledNow; }
        }

        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            now = 0;
            unscaledNow = 0;
            deltaTime = 0;
            timeScale = 1f;
        }

        internal static void Advance(float frameTime)
        {
            deltaTime = frameTime * timeScale;
            unscaledNow += frameTime;
            now += deltaTime;
        }
    }

    // The host's touch: Engine.Click presses the first button (the first finger) for the frame that follows it.
    public static class Input
    {
        internal static int pressedFrame;

        /// <summary>
        /// Only button 0 ever reports a press here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && pressedFrame == Engine.frame;
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        public static string persistentDataPath { get; private set; }
        // The host (or a test) sets it to take the device off line.
        public static NetworkReachability internetReachability { get; set; }

        internal static void Reset(string dataPath)
        {
            persistentDataPath = dataPath;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
            Engine.Output.WriteLine("Application.Quit");
        }

        /// <summary>
        /// The URL is only recorded and logged, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Engine.OpenedUrls.Add(url);
            Engine.Output.WriteLine("Application.OpenURL " + url);
        }
    }

    public static class SystemInfo
    {
        // A guid kept in the data folder, so the device stays the same across runs.
        public static string deviceUniqueIdentifier
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "device_id");
                if (!File.Exists(file))
                {
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Output.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Engine.Output.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Engine.Output.WriteLine(exception);
        }
    }

    // Kept in memory; Save writes playerprefs.json under persistentDataPath, Engine.Reset reads it.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store = new Store();

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        internal static void Load()
        {
            store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return store.Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            store.Ints[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return store.Strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            store.Strings[key] = value;
        }

        public static void DeleteKey(string key)
        {
            store.Ints.Remove(key);
            store.Strings.Remove(key);
        }
    }
}
