using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using TapjoyUnity;
using UnityEngine;

// Starts the game as the Unity player would: builds the scene, runs the frame loop and reads the player's input.
// Input lines: "click NAME" clicks the button on the object named NAME; "wait SECONDS" runs the frames of that time.
// What the device, the OS and the servers do comes in too: "pause" and "resume" (the OS pauses and resumes the app),
// "network off" and "network on", "push KEY=VALUE ..." (a push notification with that data is received and opened),
// "tapjoy N" (Tapjoy's server credits N of its currency, as a finished wall offer does).
public static class Program
{
    public static int Main(string[] args)
    {
        var dataPath = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "data");
        Scene.Build(dataPath);
        Engine.Step();
        bool paused = false;
        int credit;
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                continue;
            }
            if (parts[0] == "click" && parts.Length == 2)
            {
                if (!Engine.Click(parts[1]))
                {
                    Console.WriteLine("no button to click: " + parts[1]);
                }
                Engine.Step();
            }
            else if (parts[0] == "wait" && parts.Length == 2)
            {
                // Each frame also gives real I/O (downloads) a moment, as frames take real time on a device.
                Engine.RunUntil(() => false, float.Parse(parts[1], CultureInfo.InvariantCulture));
            }
            else if ((parts[0] == "pause" || parts[0] == "resume") && parts.Length == 1)
            {
                paused = parts[0] == "pause";
                Engine.Pause(paused);
            }
            else if (parts[0] == "network" && parts.Length == 2 && (parts[1] == "off" || parts[1] == "on"))
            {
                Application.internetReachability = parts[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            }
            else if (parts[0] == "push" && parts.Length == 2)
            {
                var data = new Dictionary<string, object>();
                foreach (var pair in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    var keyValue = pair.Split('=', 2);
                    data[keyValue[0]] = keyValue.Length == 2 ? keyValue[1] : string.Empty;
                }
                OneSignal.OpenNotification(data);
                Engine.Step();
            }
            else if (parts[0] == "tapjoy" && parts.Length == 2 && int.TryParse(parts[1], out credit))
            {
                Tapjoy.Credit(credit);
            }
            else
            {
                Console.WriteLine("unknown input: " + line);
            }
        }
        // The device pauses the app before it ends; the player writes PlayerPrefs when it quits.
        if (!Engine.QuitRequested && !paused)
        {
            Engine.Pause(true);
        }
        PlayerPrefs.Save();
        return 0;
    }
}
