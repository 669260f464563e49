using System;
using ChartboostSDK;
using Offers;
using UnityEngine;

public partial class Scene
{
    private static readonly string[] AdProviderButtons =
    {
        "canShowInterstitialButton", "CanShowInterstitial",
        "canShowRewardedVideoButton", "CanShowRewardedVideo",
        "showInterstitialButton", "ShowInterstitial",
        "showRewardedVideoButton", "ShowRewardedVideo",
        "canShowOfferWallButton", "CanShowOfferWall",
        "showShowOfferWallButton", "ShowOfferWall"
    };

    // The ad networks' test screen, closed until its button "AdProviders" is clicked (wired in the scene, as the
    // editor wires a button), so its providers don't share the networks with the game's OffersManager unasked.
    // One AdProviderView per network ("ChartBoostView" ...), its labels and buttons named "<type>/<what>", e.g.
    // "ChartBoost/ShowInterstitial". Chartboost's ids come from its settings asset.
    partial void BuildAds()
    {
        CBSettings.androidAppId = "chartboost-app-id";
        CBSettings.androidAppSecret = "chartboost-app-signature";

        var screen = new GameObject { name = "AdProvidersScreen" };
        screen.SetActive(false);
        EventDelegate.Set(Create<UIButton>("AdProviders").onClick, () => screen.SetActive(true));
        foreach (AdProviderView.ProviderType type in Enum.GetValues(typeof(AdProviderView.ProviderType)))
        {
            Create<AdProviderView>(type + "View", screen, true, view =>
            {
                Set(view, "type", type);
                Set(view, "typeLabel", Create<UILabel>(type + "/Type", view.gameObject));
                Set(view, "stateLabel", Create<UILabel>(type + "/State", view.gameObject));
                for (int i = 0; i < AdProviderButtons.Length; i += 2)
                {
                    Set(view, AdProviderButtons[i], Create<UIButton>(type + "/" + AdProviderButtons[i + 1], view.gameObject));
                }
            });
        }
    }
}
