using System;
using System.Globalization;
using System.IO;
using UnityEngine;

// Starts the game as the Unity player would: builds the scene, runs the frame loop and reads the player's input.
// Input lines: "click NAME" clicks the button on the object named NAME; "wait SECONDS" runs the frames of that time.
public static class Program
{
    public static int Main(string[] args)
    {
        var dataPath = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "data");
        Scene.Build(dataPath);
        Engine.Step();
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
            else
            {
                Console.WriteLine("unknown input: " + line);
            }
        }
        // The player writes PlayerPrefs when it quits.
        PlayerPrefs.Save();
        return 0;
    }
}
