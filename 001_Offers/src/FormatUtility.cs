using System;

public static class FormatUtility
{
    public enum TimeFormat
    {
        HMS,
        MS,
        S,
    }

    public static int ToInt(bool value)
    {
        return value ? 1 : 0;
    }

    /// <summary>
    /// HMS "h:mm:ss", MS "m:ss" (minutes past an hour count on), S the seconds alone.
    /// </summary>
    public static string FormatToTime(int seconds, TimeFormat format)
    {
        var time = TimeSpan.FromSeconds(seconds);
        switch (format)
        {
            case TimeFormat.HMS:
                return string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
            case TimeFormat.MS:
                return string.Format("{0}:{1:00}", (int)time.TotalMinutes, time.Seconds);
            default:
                return seconds.ToString();
        }
    }
}
