using UnityEngine;

public class RateUsPopup : AnimatedPopup
{
    [SerializeField]
    protected UIButton buttonNo;

    [SerializeField]
    protected UIButton buttonYes;

    [SerializeField]
    protected UILabel mainTextLabel;

    [SerializeField]
    protected UILabel buttonTextLabel;

    private long reward;
    
    protected override void Start()
    {
        base.Start();
        EventDelegate.Set(buttonYes.onClick, Yes);
        EventDelegate.Set(buttonNo.onClick, No);
    }

    public override void Show()
    {
        base.Show();
        Initialize();
    }

    private void Initialize()
    {
        reward = GetReward();
        string messageStore;
        string nameStore;

        #if UNITY_EDITOR || UNITY_ANDROID
        messageStore = "Google Play";
        nameStore = "GOOGLE";
        #elif UNITY_IOS
        messageStore = "App Store";
        nameStore = "APPLE";
        #endif
        mainTextLabel.text = string.Format("Rate us on {0} and get {1} coins!", messageStore, reward);
        buttonTextLabel.text = string.Format("RATE ON {0}", nameStore);
    }

    private void No()
    {
        Analytic.SendEvent("rate_in_store_no");
        Hide();
    }

    private long GetReward()
    {
        var reward = 1000;
        var manager = ResourcesManager.Instance;
        if (!manager.TryGetObjectByTag("RateReward", out reward))
        {
            reward = 1000;
        }
        return reward;
    }

    private void Yes()
    {
        Analytic.SendEvent("rate_in_store_yes");
        if (!RatePopup.MissionComplete)
        {
            GameLogicAdapter.AddCoins(reward);
        }
        RatePopup.MissionComplete = true;
        SlibBridge.LaunchRater();
        Hide();
    }
}
