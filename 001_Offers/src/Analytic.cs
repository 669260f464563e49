using System.Collections.Generic;

/// <summary>
/// Analytics events. The analytics service itself is not part of these scripts: each event is logged with its
/// status or code and kept in Events.
/// </summary>
public static class Analytic
{
    private const string GROUP = "ANALYTIC";

    public enum Status
    {
        None,
        GenericError,
    }

    public static readonly List<string> Events = new List<string>();

    public static void SendEvent(string eventName)
    {
        Send(eventName, eventName);
    }

    public static void SendEvent(string eventName, Status status)
    {
        Send(eventName, eventName + " status " + status);
    }

    public static void SendEvent(string eventName, long code)
    {
        Send(eventName, eventName + " code " + code);
    }

    public static void SendEventFormat(string format, params object[] args)
    {
        SendEvent(string.Format(format, args));
    }

    private static void Send(string eventName, string message)
    {
        Events.Add(eventName);
        Logger.Log("Analytic: " + message, GROUP);
    }
}
