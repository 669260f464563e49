/*
 * Tests FacebookManager, the wrapper and the Facebook offer actions against the FB class. Setting
 * FB.LoginAnswer or FB.GraphAnswer to Accept or Refuse decides whether logins and graph requests
 * succeed. Shared texts are read back from FB.Victories and activations from FB.ActivateAppCount.
 * Outcomes are collected by subscribing to LoginFinished, ShareFinished or an action's Processed
 * event before the call under test. Two helpers at the end build offer data and a clickable button
 * keyed by one button id.
 */
using System.Collections.Generic;
using Facebook.Unity;
using Offers;
using Symphony.Facebook;
using UnityEngine;
using Xunit;

public class FacebookTests
{
    [Fact]
    public void StartActivatesAppOncePerPackage()
    {
        var dataPath = TestScene.NewDataPath();
        TestScene.Start(dataPath);
        Assert.True(FacebookManager.Instance.supportFacebook);
        Assert.Equal(1, FB.ActivateAppCount);

        // The second start over the same directory counts no activation, so activation is not
        // repeated when saved data from an earlier start exists.
        TestScene.Start(dataPath);

        Assert.Equal(0, FB.ActivateAppCount);
    }

    [Fact]
    public void ConnectReportsLoginOutcome()
    {
        TestScene.Start();
        var facebook = FacebookManager.Instance;
        var results = new List<bool>();
        facebook.LoginFinished += results.Add;

        // A refused login leaves Connected false and still raises LoginFinished with false. The
        // accepted retry then raises true, so the list records both outcomes in order.
        FB.LoginAnswer = Answer.Refuse;
        facebook.Connect("test", 100);
        Assert.False(facebook.Connected);
        FB.LoginAnswer = Answer.Accept;
        facebook.Connect("test", 100);

        Assert.True(facebook.Connected);
        Assert.Equal(new[] { false, true }, results);
    }

    [Fact]
    public void LevelUpShareLogsInAndSharesFilledTexts()
    {
        var scene = TestScene.Start();
        var results = new List<bool>();
        FacebookManager.Instance.ShareFinished += results.Add;
        // Adding four levels from level 1 reaches level 5. The level text and the invitation text
        // both appear in the single shared post.
        GameContext.GameLogic.Diamonds.AddLevel(4);
        scene.DiamondsView.CheckNewLevel();

        Engine.Click("LevelOkButton");

        Assert.True(FacebookManager.Instance.Connected);
        Assert.Equal(new[] { true }, results);
        var shared = Assert.Single(FB.Victories).Value;
        Assert.Contains("Level 5 in Slots, on Android!", shared);
        Assert.Contains("Come and play Slots with me!", shared);
    }

    [Fact]
    public void FailedShareFinishesFalseAndIsReported()
    {
        TestScene.Start();
        var results = new List<bool>();
        FacebookManager.Instance.ShareFinished += results.Add;
        // A refused graph request finishes the share with false and records an analytics event
        // whose name starts with facebook_share_failed_.
        FB.GraphAnswer = Answer.Refuse;

        FacebookManager.Instance.ShareLevel();

        Assert.Equal(new[] { false }, results);
        Assert.Contains(Analytic.Events, e => e.StartsWith("facebook_share_failed_"));
    }

    [Fact]
    public void ShareWinUsesItsSizeTextsAndWaitsTheInterval()
    {
        TestScene.Start();
        var facebook = FacebookManager.Instance;
        // One second of running is needed before CanShareWin turns true.
        Engine.Run(1);
        Assert.True(facebook.CanShareWin);

        facebook.ShareWin(WinSize.BigWin, 1000);
        // All three shares reach FB.Victories even though they are sent back to back. Each text
        // uses its win size's wording, and the ultra win also carries its image link.
        facebook.ShareWin(WinSize.MegaWin, 2000);
        facebook.ShareWin(WinSize.UltraWin, 3000);

        var shared = new List<string>(FB.Victories.Values);
        Assert.Contains("Big Win of 1000 coins in Slots!", shared[0]);
        Assert.Contains("Mega Win of 2000 coins", shared[1]);
        Assert.Contains("Ultra Win of 3000 coins", shared[2]);
        Assert.Contains("http://localhost/share/ultrawin.png", shared[2]);
        // The interval is five minutes: at 299 seconds after the shares CanShareWin is still
        // false, and at 300 it is true.
        Engine.Run(5 * 60 - 1);
        Assert.False(facebook.CanShareWin);
        Engine.Run(1);
        Assert.True(facebook.CanShareWin);
    }

    [Fact]
    public void PlatformSettingsServeOtherBundlesAndNoSettingsFailShares()
    {
        TestScene.Start();
        // A bundle identifier with no settings of its own still shares, using the platform's level
        // text.
        Configuration.Instance.bundleIdentifier = "com.example.other";
        var results = new List<bool>();
        FacebookManager.Instance.ShareFinished += results.Add;
        FacebookManager.Instance.ShareLevel();
        Assert.Contains("I reached level", Assert.Single(FB.Victories).Value);

        TestScene.Start();
        Object.Destroy(ResourcesManager.Instance.gameObject);
        // Object.Destroy takes effect only at the end of a frame, so a step is needed before
        // ShareLevel runs without ResourcesManager.
        Engine.Step();
        FacebookManager.Instance.ShareFinished += results.Add;
        FacebookManager.Instance.ShareLevel();

        Assert.False(FacebookManager.Instance.CanShareWin);
        // Without resources the share finishes false and wins can't be shared. The list holds the
        // true from the first start and the false from the second.
        Assert.Equal(new[] { true, false }, results);
    }

    [Fact]
    public void GetUserNameAnswersTheSignedInName()
    {
        TestScene.Start();
        var wrapper = new FacebookWrapper();
        var names = new List<string>();
        wrapper.GetUserSucceed += names.Add;
        wrapper.GetUserFailed += error => names.Add("failed");

        // Asking for the name before Login raises GetUserFailed. After Login the same call answers
        // "Player".
        wrapper.GetUserName();
        wrapper.Login();
        wrapper.GetUserName();

        Assert.Equal(new[] { "failed", "Player" }, names);
    }

    [Fact]
    public void ConnectOfferAddsItsPrizeOnLogin()
    {
        TestScene.Start();
        // The prize is the offer's virtual_product_is, 10, times MaxBet.
        var prize = 10 * GameContext.GameLogic.MaxBet;
        var coins = GameLogicAdapter.GameBalance;
        var action = new FacebookConnectAction(OfferData("FacebookConnectButton"), new[] { OfferButton("FacebookConnectButton") },
            new ProductInfo { virtual_product_is = 10 });
        var rewards = new List<long>();
        action.Processed += (sender, e) => rewards.Add(e.Succesfull ? e.Reward : -1);
        action.Show();

        Engine.Click("FacebookConnectButton");
        // Shown while already connected and with no buttons, this action reports the prize at
        // once. The balance check below shows that only the first action's prize is added to the
        // coins.
        var connected = new FacebookConnectAction(OfferData("FacebookConnectButton"), null, new ProductInfo { virtual_product_is = 10 });
        connected.Processed += (sender, e) => rewards.Add(e.Succesfull ? e.Reward : -1);
        connected.Show();

        Assert.Equal(new[] { prize, prize }, rewards);
        Assert.Equal(coins + prize, GameLogicAdapter.GameBalance);
    }

    [Fact]
    public void OfflineTheConnectOfferFailsWithTheCoinsKeptAndSharesFail()
    {
        TestScene.Start();
        var coins = GameLogicAdapter.GameBalance;
        var results = new List<bool>();
        FacebookManager.Instance.ShareFinished += results.Add;
        var action = new FacebookConnectAction(OfferData("FacebookConnectButton"), new[] { OfferButton("FacebookConnectButton") },
            new ProductInfo { virtual_product_is = 10 });
        action.Processed += (sender, e) => results.Add(e.Succesfull);
        action.Show();
        // Offline, the connect click reports a failed Processed. The online Connect adds no entry,
        // and the offline ShareLevel reports a failed ShareFinished. That gives two falses,
        // unchanged coins and no shared text.
        Application.internetReachability = NetworkReachability.NotReachable;

        Engine.Click("FacebookConnectButton");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        FacebookManager.Instance.Connect("test", 100);
        Application.internetReachability = NetworkReachability.NotReachable;
        FacebookManager.Instance.ShareLevel();

        Assert.Equal(new[] { false, false }, results);
        Assert.Equal(coins, GameLogicAdapter.GameBalance);
        Assert.Empty(FB.Victories);
    }

    [Fact]
    public void ShareWinOfferAddsItsCoinsOnShare()
    {
        TestScene.Start();
        // One second of running makes win sharing available; the click then shares, adds 5000 and
        // starts the interval that turns CanShareWin false.
        Engine.Run(1);
        var coins = GameLogicAdapter.GameBalance;
        var action = new ShareWinOnFacebookAction(OfferData("FacebookShareButton"), new[] { OfferButton("FacebookShareButton") }, 5000, WinSize.MegaWin);
        var rewards = new List<long>();
        action.Processed += (sender, e) => rewards.Add(e.Succesfull ? e.Reward : -1);

        Engine.Click("FacebookShareButton");

        Assert.Equal(new long[] { 5000 }, rewards);
        Assert.Equal(coins + 5000, GameLogicAdapter.GameBalance);
        Assert.False(FacebookManager.Instance.CanShareWin);
    }

    [Fact]
    public void SymphonyWindowsManagerReportsSignedOut()
    {
        // The Windows manager is initialized at construction but signed out, so both token reads
        // give null.
        IFacebookManager facebook = new FacebookManagerWindows("app", "win");

        Assert.True(facebook.IsInitialized);
        Assert.False(facebook.IsLoggedIn);
        Assert.Null(facebook.GetCurrentAccessTokenPermissions());
        Assert.Null(facebook.GetCurrentAccessTokenString());
    }

    /// <summary>
    /// The action context carries the button id under BUTTON_ID; FacebookConnectAction and
    /// ShareWinOnFacebookAction are given it through this helper.
    /// </summary>
    static ActionData OfferData(string buttonId)
    {
        return new ActionData { context = new Dictionary<string, object> { { Constants.ContextKeys.BUTTON_ID, buttonId } } };
    }

    static UIElement OfferButton(string id)
    {
        // The element is created with the same id as its name and id, and gets a UIButton so it
        // can be clicked.
        var element = Scene.Create<UIElement>(id, null, true, e => e.id = id);
        element.gameObject.AddComponent<UIButton>();
        return element;
    }
}
