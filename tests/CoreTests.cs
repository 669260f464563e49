/*
 * Tests the application layer through scenes started over data directories: launch and day
 * counting, session events around pause and resume, the console host, tag lookups and offer
 * countdown text. Each test takes a fresh directory from TestScene.NewDataPath. Where a test
 * starts twice over the same directory, the second start reads what the first one saved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void LaunchNumberAndDayPersistAcrossStarts()
    {
        var dataPath = TestScene.NewDataPath();
        TestScene.Start(dataPath);
        Assert.Equal(1, ApplicationManager.Instance.LaunchNumber);
        Assert.Equal(0, ApplicationManager.Instance.Day);
        // Backdating the stored first-launch date by two days makes the second start report Day 2.
        // The round-trip "o" format with the invariant culture gives the same text whatever the
        // machine's locale is.
        PlayerPrefs.SetString("FirstLaunchDate", DateTime.Now.AddDays(-2).ToString("o", CultureInfo.InvariantCulture));
        PlayerPrefs.Save();

        TestScene.Start(dataPath);

        Assert.Equal(2, ApplicationManager.Instance.LaunchNumber);
        Assert.Equal(2, ApplicationManager.Instance.Day);
    }

    [Fact]
    public void PauseEndsTheSessionAndQuitsUnlessAnAdShowsAndResumeStartsANewOne()
    {
        Scene.Build(TestScene.NewDataPath());
        var events = new List<string>();
        ApplicationManager.Instance.SessionStart += () => events.Add("start");
        ApplicationManager.Instance.SessionEnd += () => events.Add("end");
        Engine.Run(1f);
        Engine.Click("AdProviders");
        Engine.Run(1f);

        // The interstitial shown just before the first pause stops that pause from requesting
        // quit. The second pause comes after a resume with no ad, so it does request quit.
        Engine.Click("UnityAds/ShowInterstitial");
        Engine.Pause(true);
        Assert.False(Engine.QuitRequested);
        Engine.Pause(false);
        Engine.Run(0.5f);
        Engine.Pause(true);

        Assert.True(Engine.QuitRequested);
        // Each pause closes a session and the resume opens a new one. The events therefore
        // alternate, and two rows in the sessions table end up with an end time.
        Assert.Equal(new[] { "start", "end", "start", "end" }, events);
        Assert.Equal(2, TestScene.Count("SELECT COUNT(*) FROM sessions WHERE end IS NOT NULL"));
    }

    [Fact]
    public void TheHostsInputsReachTheGameAndTheEndOfInputEndsTheSession()
    {
        var dataPath = TestScene.NewDataPath();
        var log = new StringWriter();
        Engine.Output = log;
        // Each input line is one host command. The second push carries a non-numeric AddCoins, and
        // the log check below proves it is reported rather than applied. The end of input after
        // "network off" ends the session and requests quit.
        Console.SetIn(new StringReader("push AddCoins=250 SetLevel=3\npush AddCoins=lots\nnetwork off\n"));

        Program.Main(new[] { dataPath });

        Engine.Output = Console.Out;
        Assert.Equal(3, GameLogicAdapter.CurrentLevel);
        // Levels 2 and 3 pay their coins bonus.
        Assert.Equal(5000 + 1000 + 2000 + 250, GameLogicAdapter.GameBalance);
        Assert.Contains("Failed to read oneSignal's Notification message", log.ToString());
        Assert.Equal(NetworkReachability.NotReachable, Application.internetReachability);
        Assert.True(Engine.QuitRequested);
        Assert.Equal(1, TestScene.Count("SELECT COUNT(*) FROM sessions WHERE end IS NOT NULL"));
    }

    [Fact]
    public void TagConfigAnswersPresentAndAbsentTags()
    {
        TestScene.Start();
        var resources = ResourcesManager.Instance;
        int value;

        Assert.True(resources.IsTagConfigReady);
        Assert.True(resources.TryGetObjectByTag("EverySpinAd", out value));
        Assert.True(value > 0);
        Assert.False(resources.TryGetObjectByTag("NoSuchTag", out value));
        // A missing tag gives the type's default, here 0, instead of failing.
        Assert.Equal(0, resources.GetObjectByTag<int>("NoSuchTag"));
    }

    [Theory]
    [InlineData(FormatUtility.TimeFormat.HMS, 3725, "1:02:0")]
    [InlineData(FormatUtility.TimeFormat.MS, 3725, "62:0")]
    [InlineData(FormatUtility.TimeFormat.S, 42, "4")]
    public void TimeOfferTimeLeftInEachFormat(FormatUtility.TimeFormat format, int seconds, string expectedStart)
    {
        // 3725 seconds is 1 h 2 min 5 s, giving "1:02:05" in HMS and "62:05" in MS. The 42-second
        // case gives "42" in S.
        var timeOffer = new Offers.TimeOffer(new Offers.OfferItem(new Offers.OfferData { time = seconds }));
        timeOffer.StartTimer();

        // The last digit may already have counted down.
        Assert.StartsWith(expectedStart, timeOffer.TimeLeftString(format));
    }
}
