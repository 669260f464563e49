/*
 * Counts launches and keeps the first launch date in PersistenceManager when the single instance
 * wakes, then saves. Start raises SessionStart before it starts the push and remote config
 * services. A pause raises SessionEnd and quits while CanQuitOnPause is true, and a resume raises
 * SessionStart again.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Counts the launches and the days since the first one, tells when a session starts and ends, quits on pause
/// unless something on screen (an ad, a login) asks it not to, and starts the services nothing else starts.
/// </summary>
public class ApplicationManager : BaseGenericSingleton<ApplicationManager>
{
    private const string LAUNCH_NUMBER_KEY = "LaunchNumber";
    private const string FIRST_LAUNCH_KEY = "FirstLaunchDate";

    private DateTime firstLaunch;

    public event Action SessionStart;
    public event Action SessionEnd;

    public static bool CanQuitOnPause { get; set; }

    public int LaunchNumber { get; private set; }

    public int Day
    {
        // Whole calendar days, since times of day are dropped: first launch at 23:50 on the 3rd
        // and a read at 00:10 on the 4th gives 1.
        get { return (DateTime.Now.Date - firstLaunch.Date).Days; }
    }

    protected override void UniqueAwake()
    {
        // Reset on each wake, so a caller that blocked quitting must set it false again after a
        // restart.
        CanQuitOnPause = true;
        // The stored count defaults to 0, so the very first launch is number 1.
        LaunchNumber = PersistenceManager.GetInt(LAUNCH_NUMBER_KEY, 0) + 1;
        PersistenceManager.SetInt(LAUNCH_NUMBER_KEY, LaunchNumber);
        var firstLaunchText = PersistenceManager.GetString(FIRST_LAUNCH_KEY, string.Empty);
        if (string.IsNullOrEmpty(firstLaunchText))
        {
            firstLaunch = DateTime.Now;
            // Written in the round-trip "o" format with the invariant culture, so the parse below
            // reads it back whatever the device locale.
            PersistenceManager.SetString(FIRST_LAUNCH_KEY, firstLaunch.ToString("o", CultureInfo.InvariantCulture));
        }
        else
        {
            firstLaunch = DateTime.Parse(firstLaunchText, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
        PersistenceManager.Save();
    }

    protected void Start()
    {
        OnSessionStart();
        new OneSignalManager(Configuration.Instance.oneSignalAppId).Start();
        new UnityConfigProviderFactory().UpdateConfig(this);
    }

    protected void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            OnSessionEnd();
            if (CanQuitOnPause)
            {
                Application.Quit();
            }
        }
        else
        {
            OnSessionStart();
        }
    }

    private void OnSessionStart()
    {
        var handler = SessionStart;
        if (handler != null) handler();
    }

    private void OnSessionEnd()
    {
        var handler = SessionEnd;
        if (handler != null) handler();
    }
}
