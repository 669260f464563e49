using UnityEngine;

/// <summary>
/// The game's log: each message goes to the engine's log, with its group in front when it has one.
/// </summary>
public static class Logger
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void Log(string message, string group)
    {
        Debug.Log(WithGroup(message, group));
    }

    public static void LogFormat(string format, string group, params object[] args)
    {
        Log(string.Format(format, args), group);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }

    public static void LogError(string message, string group)
    {
        Debug.LogError(WithGroup(message, group));
    }

    public static void LogErrorFormat(string format, string group, params object[] args)
    {
        LogError(string.Format(format, args), group);
    }

    private static string WithGroup(string message, string group)
    {
        return string.IsNullOrEmpty(group) ? message : "[" + group + "] " + message;
    }
}
