/*
 * Creates the offer managers and their shared views, then registers three asset bundles of
 * placeholder popups. The popup template, timer icon and wait icon are made first because
 * OffersManager's fields delegate receives them before the manager wakes. OfferPrefab builds each
 * prefab's inactive root and its children from space-separated id lists, and Bundle registers the
 * prefabs before activating them.
 */
using Offers;
using UnityEngine;

// The offers' part of the scene: PaymentManager, OffersManager with its popup template, tray timer icon and wait
// icon, the buy-coins button, and the blank placeholder prefabs of the bundles the "Offers" tag names.
public partial class Scene
{
    public BuyCoinsController BuyCoinsView;

    partial void BuildOffers()
    {
        Create<PaymentManager>("PaymentManager");
        var popup = Create<AnimatedPopup>("OfferPopup");
        var waitIcon = new GameObject { name = "WaitIcon" };
        waitIcon.SetActive(false);
        // Created inactive; its timerView field points to its own object.
        var timerIcon = Create<TimerView>("TimerIcon", null, false, view =>
        {
            var animation = view.gameObject.AddComponent<Animation>();
            animation.AddClip(new AnimationClip("TimerPulse", 5f), "TimerPulse");
            Set(view, "animationComponent", animation);
            Set(view, "timerButton", Create<UIButton>("TimerButton", view.gameObject));
            Set(view, "timerLabel", Create<UILabel>("TimerLabel", view.gameObject));
            Set(view, "timerView", view.gameObject);
        });
        Create<OffersManager>("OffersManager", null, true, manager =>
        {
            Set(manager, "popupTemplate", popup);
            Set(manager, "timerIcon", timerIcon);
            Set(manager, "waitIcon", waitIcon);
        });
        var buyCoinsButton = Create<UIButton>("BuyCoinsButton");
        // The button is made first so it is already in the controller's field when the controller
        // wakes.
        BuyCoinsView = Create<BuyCoinsController>("BuyCoinsController", null, true, controller => controller.buyCoinsButton = buyCoinsButton);

        // Built once and passed only to the store bundle, beside the store and starter pack
        // popups.
        var confirm = OfferPrefab("ConfirmPopup", "ConfirmOk", "ConfirmReward");
        Bundle("offers/store.bundle", confirm,
            OfferPrefab("StorePopup", "StoreClose StoreBuy", "StoreTitle StorePrice StoreOldPrice StoreCoins StoreOldCoins StoreGain StoreGainMore StoreLevel"),
            OfferPrefab("StarterPackPopup", "StarterClose StarterBuy", "StarterTitle StarterPrice StarterOldPrice StarterCoins StarterOldCoins " +
                "StarterGain StarterGainMore StarterLevel StarterTime", "StarterOrdinary", "StarterClock StarterTimeIsUp StarterBuyDisabled"));
        Bundle("offers/ads.bundle",
            OfferPrefab("RewardedVideoPopup", "VideoClose VideoWatch", "VideoReward"),
            OfferPrefab("OfferWallPopup", "WallClose WallOpen", ""));
        Bundle("offers/social.bundle",
            OfferPrefab("ShareWinPopup", "ShareClose ShareButton", ""),
            OfferPrefab("FacebookConnectPopup", "ConnectClose ConnectButton", "ConnectReward"));
    }

    // Prefabs are built asleep and wake only as copies, as the engine's asset build keeps them.
    static void Bundle(string path, params GameObject[] prefabs)
    {
        Engine.AddAssetBundle(path, prefabs);
        foreach (var prefab in prefabs)
        {
            prefab.SetActive(true);
        }
    }

    // A blank offer popup: Show/Hide clips and one child per UIElement id (space separated): buttons, labels,
    // blocks, and blocks that start hidden.
    static GameObject OfferPrefab(string name, string buttons, string labels, string blocks = "", string hiddenBlocks = "")
    {
        var root = Create<Animation>(name, null, false, animation =>
        {
            animation.AddClip(new AnimationClip("Show", 0.3f), "Show");
            animation.AddClip(new AnimationClip("Hide", 0.3f), "Hide");
        }).gameObject;
        // Empty lists such as "" leave runs of spaces that RemoveEmptyEntries drops; an id listed
        // twice makes two children.
        foreach (var id in (buttons + " " + labels + " " + blocks + " " + hiddenBlocks).Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
        {
            // Ids are matched with spaces padded around both sides, so only whole ids count: for
            // StarterPackPopup, StarterClock is found in " StarterClock StarterTimeIsUp
            // StarterBuyDisabled " and starts inactive, while StarterBuy does not match inside
            // StarterBuyDisabled and starts active.
            var element = Create<UIElement>(id, root, !(" " + hiddenBlocks + " ").Contains(" " + id + " "), e => e.id = id);
            // Buttons are checked first, so an id in both lists gets only a UIButton; blocks get
            // neither component.
            if ((" " + buttons + " ").Contains(" " + id + " "))
            {
                element.gameObject.AddComponent<UIButton>();
            }
            else if ((" " + labels + " ").Contains(" " + id + " "))
            {
                element.gameObject.AddComponent<UILabel>();
            }
        }
        return root;
    }
}
