/*
 * Singleton that runs offer popups. When the game enters a scenario location, it takes that
 * location's offer queue from OffersProvider, pauses the game with a wait icon, and shows the
 * offers one at a time until one succeeds or the queue runs out. Each offer loads its prefab from
 * an asset bundle, builds actions through ActionsFactory, and waits for an action's Processed
 * event; NextPopup then tears down the popup and shows a confirm popup, ends the run or moves to
 * the next offer. Offers with a time limit are saved as a TimeOffer and can be reopened from a
 * tray timer icon. It also owns the ad providers and records sessions, touches and purchases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Offers
{
    /// <summary>
    /// Менеджер оферов, управляет отображением и созданием conotexts и провайдеров для их использования
    /// </summary>
    public class OffersManager : BaseGenericSingleton<OffersManager>
    {
        #region private properties

        /// <summary>
        /// PersistenceManager key for the saved time offer as JSON; an empty string means none is
        /// saved.
        /// </summary>
        private const string TIME_OFFER_KEY = "TimeOffer";

        /// <summary>
        /// Actions of the popup now showing. Each is subscribed to Action_Processed, and
        /// DestroyOffer disposes of it.
        /// </summary>
        private List<OfferPopupAction> actions;
        private ActionsFactory actionsFactory;

        /// <summary>
        /// Keyed by the provider names used in AdData.adProviders; only providers reporting
        /// IsSupported are stored.
        /// </summary>
        private Dictionary<string, IAdProvider> adProviders;

        private ApplicationManager applicationManager;

        private AssetsBundlesManager assetManager;
        /// <summary>
        /// Set while a confirm popup is up. NextPopup then treats the next Processed as the end of
        /// the run, and EnterToOfferLocation refuses to start.
        /// </summary>
        private OfferUIData currentConfirmUI;

        private ScenarioLocation currentLocation;

        [SerializeField]
        protected AnimatedPopup popupTemplate;

        private OfferItem currentOffer;
        /// <summary>
        /// Non-null while a location's offers are running. It serves as the in-progress flag for
        /// EnterToOfferLocation, the tray icon and ProcessSuccessfulOffer.
        /// </summary>
        private Queue<OfferItem> currentOffersQueue;

        private TimeOffer currentTimeOffer;
        private Database database;
        /// <summary>
        /// Balance taken when an offer is shown; it is passed to provider.OnOfferDisplay when that
        /// offer closes.
        /// </summary>
        private long gameBalance;

        private OffersProvider provider;

        private ScenesManager scenesManager;

        private Coroutine timerCoroutine;

        [SerializeField]
        protected TimerView timerIcon;

        private int spinCount;

        /// <summary>
        /// Number of spins between EverySpin runs, read from the "EverySpinAd" tag.
        /// </summary>
        private int everySpinAdCount;

        [SerializeField]
        protected GameObject waitIcon;

        #endregion private properties

        #region unity methods

        /// <summary>
        /// Метод юнитти вызывается при создании объекта
        /// </summary>
        protected override void UniqueAwake()
        {
            // Created in UniqueAwake so the touch, session and purchase handlers can record data
            // before Start finishes.
            database = new Database();
            actionsFactory = new ActionsFactory();
            actions = new List<OfferPopupAction>();
            Subscribe();
        }

        protected void OnApplicationPause(bool pauseStatus)
        {
            // adProviders stays null until Start has built it after the config is ready.
            if (adProviders != null)
            {
                foreach (var provider in adProviders.Values)
                    provider.OnApplicationPause(pauseStatus);
            }
        }

        private void SubscribeOnScenesManager()
        {
            scenesManager = ScenesManager.Instance;
            scenesManager.LevelStartLoading += ScenesManager_LevelStartLoading;
            scenesManager.LevelLoaded += ScenesManager_LevelLoaded;
        }

        private void SubscribeOnTimerIcon()
        {
            timerIcon.ButtonClick += TimerIcon_ButtonClick;
            timerIcon.TimerFinished += TimerIcon_TimerFinished;
        }

        protected IEnumerator Start()
        {
            SubscribeOnScenesManager();
            SubscribeOnTimerIcon();
            var resourcesManager = ResourcesManager.Instance;
            assetManager = resourcesManager.assetsBundlesManager;
            // Waits frame by frame until the tag config and the SlibBridge component are ready.
            // The subscriptions above already work before then.
            while (!resourcesManager.IsTagConfigReady || !SlibBridge.IsComponentReady())
                yield return null;

            everySpinAdCount = resourcesManager.GetObjectByTag<int>("EverySpinAd");
            CreateOffersProvider(resourcesManager);
            CreateAdProviders(resourcesManager);
            // Set before the asset bundle list and the saved time offer are loaded.
            // CheckTapJoyInitialReward must come after CreateAdProviders because it reads
            // adProviders.
            Initialized = true;
            AssetBundles = CreateAssetBundles();
            LoadCurrentTimeOffer();
            CheckTapJoyInitialReward();
        }

        #endregion unity methods

        private void CreateOffersProvider(ITagConfigProvider tagConfigProvider)
        {
            var configurationProvider = new OffersConfigurationProvider(tagConfigProvider);
            var locale = SlibBridge.Instance.GetLocale();
            provider = new OffersProvider(configurationProvider, database, locale);
        }

        public void EnterToEverySpinLocation()
        {
            // For example, with everySpinAdCount 5, calls 1 to 4 only count and the 5th resets the
            // count and enters EverySpin. A value of 0 or less makes every call enter.
            spinCount++;
            if (spinCount >= everySpinAdCount)
            {
                spinCount = 0;
                EnterToOfferLocation(ScenarioLocation.EverySpin);
            }
        }

        public void EnterToOfferLocation(ScenarioLocation location, long coinsContext = 0, WinSize winSizeContext = WinSize.BigWin)
        {
            try
            {
                // Only one run at a time. A call made while a queue or confirm popup is active is
                // dropped, not deferred.
                if (Initialized && currentOffersQueue == null && currentConfirmUI == null)
                {
                    // The context is set first so that actions created for this run see the coins
                    // and win size.
                    actionsFactory.SetContext(coinsContext, winSizeContext);
                    var scenario = provider.GetLocationScenario(location);
                    if (scenario.OffersQueue.Count > 0)
                    {
                        currentLocation = location;
                        currentOffersQueue = scenario.OffersQueue;
                        if (currentOffersQueue.Count > 0 && timerIcon.IsShown)
                            timerIcon.Hide();
                        // The pause comes before any offer is picked. SelectNextOffer lifts it
                        // again if nothing in the queue can be shown.
                        StartOffersShowing();
                        SelectNextOffer();
                    }
                }
            }
            catch (Exception exception)
            {
                var message = $"Error on EnterToOfferLocation Location: {location} Error: {exception.Message}";
                DebugPanel.Print(message, DebugPanelGroup.Offers);
                Analytic.SendEvent(message);
                Logger.LogError(message, "OFFERS_MANAGER");
                // SelectNextOffer either continues with a queue already set or, with no queue,
                // ends the run and restores the time scale.
                SelectNextOffer();
            }
        }

        public void RegisterTouch(int touch)
        {
            if (database != null)
                database.RecordTouch(touch);
        }

        public void ShowConfirmPopup(OfferUIData offerUI, long reward)
        {
            currentConfirmUI = offerUI;
            actionsFactory.SetReward(reward);
            StartCoroutine(ShowOfferUI(offerUI));
        }

        private void Action_Processed(object sender, OfferActionEventArgs e)
        {
            // The work runs as a coroutine because tearing down the popup waits for its hide
            // animation.
            StartCoroutine(NextPopup(e));
        }

        private void ApplicationManager_SessionEnd()
        {
            database.RecordEndSession();
        }

        private void ApplicationManager_SessionStart()
        {
            database.RecordStartSession(applicationManager.Day, applicationManager.LaunchNumber);
        }

        private void PaymentManager_PurchaseError(object sender, PurchaseErrorArgs e)
        {
            database.RecordPurchase(e.ProductId, 0);
        }

        private void PaymentManager_PurchaseSucceeded(object sender, PurchaseArgs e)
        {
            database.RecordPurchase(e.ProductId, 1);
        }

        private void ScenesManager_LevelLoaded()
        {
            TryToShowTimerIcon();
        }

        private void ScenesManager_LevelStartLoading()
        {
            timerIcon.Hide();
        }

        private void TimerIcon_ButtonClick()
        {
            // The tray icon reopens the time offer only when no run is active and the saved offer
            // still has time left and supports the tray.
            if (currentOffersQueue == null && HasValidTimeOffer())
            {
                currentLocation = ScenarioLocation.Tray;
                StartCoroutine(ShowTimeOffer(currentTimeOffer));
            }
        }

        private void TimerIcon_TimerFinished()
        {
            currentTimeOffer = null;
            // HasValidTimeOffer is now false, so this saves an empty string and clears the stored
            // offer.
            SaveCurrentTimeOffer();
        }

        private void AddAction(OfferPopupAction action)
        {
            if (action != null)
            {
                action.Processed += Action_Processed;
                actions.Add(action);
            }
        }

        private bool CanShowInterstitial(IAdProvider adProvider)
        {
            // Interstitials are never offered once any purchase has been made.
            if (PaymentManager.Instance.PurchaseCount > 0)
                return false;

            return adProvider.CanShowInterstitial();
        }

        private bool CanShowAd(AdData data, IAdProvider adProvider)
        {
            switch (data.adType)
            {
                case "Interstitial":
                    return CanShowInterstitial(adProvider);

                case "RewardedVideo":
                    return adProvider.CanShowRewardedVideo();

                case "OfferWall":
                    return adProvider.CanShowOfferWall();

                default:
                    return false;
            }
        }

        private bool CanShowOffer(OfferItem offer)
        {
            // Checks run in this order: data present, no conflicting tray offer, bundles
            // preloaded, then readiness for the offer's category. The messages print currentOffer,
            // which SelectNextOffer has just set to this offer.
            if (offer.Data == null)
            {
                DebugPanel.Print($"Offer {currentOffer.Id} data == null", DebugPanelGroup.Offers);
                return false;
            }

            // Only one tray time offer at a time: a different timed offer is skipped while the
            // saved one is still running.
            if (IsValidTimeOffer(offer) && HasValidTimeOffer() && currentTimeOffer.Offer.Id != offer.Id)
            {
                DebugPanel.Print($"Offer {currentOffer.Id} skip time offer", DebugPanelGroup.Offers);
                return false;
            }

            if (IsOfferAssetBundlePreloaded(offer.UIData))
            {
                switch (offer.CategoryType)
                {
                    case OfferCategory.Monetization:
                        var result = PaymentManager.Instance.IsInitialized;
                        if (!result)
                            DebugPanel.Print($"Offer {currentOffer.Id} Payment Isn't initialized", DebugPanelGroup.Offers);
                        return result;

                    case OfferCategory.AD:
                        var data = offer.AdData;
                        if (data == null)
                            return false;
                        // Ready means at least one listed provider exists and can show this ad
                        // type, or validation is skipped.
                        result = GetAdProvider(data) != null;
                        if (!result)
                            DebugPanel.Print($"Offer {currentOffer.Id} ad don't ready", DebugPanelGroup.Offers);
                        return result;

                    // At a big win, the social offer shares it as far as Facebook allows.
                    case OfferCategory.Social:
                        return currentLocation != ScenarioLocation.BigWin || FacebookManager.Instance.CanShareWin;
                }
            }
            else
            {
                DebugPanel.Print($"Offer {currentOffer.Id} asset bundle isn't preloaded", DebugPanelGroup.Offers);
            }
            // Unknown categories and bundles that still need preloading both reject the offer.
            return false;
        }

        private void CheckCurrentTimeOfferClosing(OfferActionEventArgs e)
        {
            // Applies only when the popup just closed belongs to the saved time offer.
            if (currentTimeOffer != null && currentOffer == currentTimeOffer.Offer)
            {
                // By precedence this reads: (hit zone and converted) or (no tray support or no
                // time left). In any of these cases the offer is dropped; otherwise it stays for
                // the tray icon.
                if (e.UserAction == OfferUserAction.SelectedHitZone && e.Converted == OfferConverted.YES ||
                    (!currentTimeOffer.TimerData.supportTray || currentTimeOffer.TimeLeft == 0))
                {
                    currentTimeOffer = null;
                    SaveCurrentTimeOffer();
                }
            }
        }

        private void CreateActions(GameObject view, OfferUIData offerUI)
        {
            // Without a prefab view, the actions are built with null elements.
            UIElement[] elements = null;
            if (view != null)
                elements = view.GetComponentsInChildren<UIElement>(true);
            foreach (var data in offerUI.actionsData)
            {
                var action = actionsFactory.GetAction(data, elements);
                AddAction(action);
            }
        }

        private void TryAddProvider(string key, IAdProvider adProvider)
        {
            // Unsupported providers are left out; a repeated key would replace the earlier entry.
            if (adProvider.IsSupported)
                adProviders[key] = adProvider;
        }

        private void CreateAdProviders(ITagConfigProvider tagConfigProvider)
        {
            var minAdIntervalMinutes = tagConfigProvider.GetObjectByTag<float>("MinAdIntervalMinutes");
            // The five wrapped providers share one CooldownTimer, so the minimum interval applies
            // across all of them together; TapJoy is not wrapped.
            var timer = new CooldownTimer(minAdIntervalMinutes);
            adProviders = new Dictionary<string, IAdProvider>();
            TryAddProvider("Chartboost", new AdProviderWithTimeFilter(new ChartboostManager(), timer, timer));
            TryAddProvider("Appnext", new AdProviderWithTimeFilter(new AppNextManager(this), timer, timer));
            TryAddProvider("AppLovin", new AdProviderWithTimeFilter(new ApplovinManager(), timer, timer));
            TryAddProvider("Vungle", new AdProviderWithTimeFilter(new VungleManager(), timer, timer));
            TryAddProvider("UnityAds", new AdProviderWithTimeFilter(new UnityAdsManager(), timer, timer));
            TryAddProvider("TapJoy", new TapJoyManager(this));

            foreach (var keyPair in adProviders)
            {
                try
                {
                    // Each failure is logged on its own and the provider stays in the dictionary,
                    // so the rest still initialize.
                    keyPair.Value.Initialize();
                }
                catch (Exception e)
                {
                    Logger.LogErrorFormat("Failed to initialize ad Provider {0} error {1}", "AD_PLUGINS", keyPair.Key, e.Message);
                }
            }
        }

        private void CheckTapJoyInitialReward()
        {
            IAdProvider adProvider;
            if (adProviders.TryGetValue("TapJoy", out adProvider))
            {
                var joyManager = (TapJoyManager) adProvider;
                // If TapJoy is not ready yet, the reward is handled when its Initialized event
                // fires.
                if (joyManager.IsInitialized)
                    ShowTapJoyReward(joyManager);
                else
                    joyManager.Initialized += TapJoyOnInitialized;
            }
        }

        private void TapJoyOnInitialized(object sender, EventArgs eventArgs)
        {
            ShowTapJoyReward(sender as TapJoyManager);
        }

        private void ShowTapJoyReward(TapJoyManager tapJoy)
        {
            var awardedCoins = tapJoy.InitialReward;
            if (awardedCoins > 0)
            {
                // Coins are credited first, so the reward stands even if no confirm popup is
                // found.
                GameLogicAdapter.AddCoins(awardedCoins);
                var offers = provider.GetAdOffers("TapJoy");
                OfferUIData confirmUI = null;
                // The popup used is the first TapJoy ad offer that has a confirm popup.
                foreach (var offer in offers)
                {
                    var ui = offer.ui_data;
                    if (ui != null && ui.confirmPopup != null)
                    {
                        confirmUI = ui.confirmPopup;
                        break;
                    }
                }

                if (confirmUI != null)
                {
                    // This sets currentConfirmUI, which blocks new offer runs until the popup is
                    // processed.
                    ShowConfirmPopup(confirmUI, awardedCoins);
                }
            }
        }

        private List<string> CreateAssetBundles()
        {
            var manager = ResourcesManager.Instance.assetsBundlesManager;
            var configs = provider.GetAssetBundlesConfig();
            // One bundle name per config, in config order.
            var result = new List<string>(configs.Count);
            foreach (var d in configs)
            {
                var assetBundleName = manager.GetAssetBundleNameByUrl(d.aseetBundleUrl, d.aseetBundleVersion);
                result.Add(assetBundleName);
            }
            return result;
        }

        private TimeOffer CreateTimeOffer(OfferItem offer)
        {
            // The same id reuses the saved TimeOffer so its running timer carries on; only its
            // offer data is refreshed.
            if (currentTimeOffer != null && currentTimeOffer.Id == offer.Id)
            {
                currentTimeOffer.Offer = offer;
                return currentTimeOffer;
            }
            return new TimeOffer(offer);
        }

        private void DeleteOffersQueue()
        {
            // Clearing all three ends the run state so EnterToOfferLocation can start again.
            currentOffersQueue = null;
            currentConfirmUI = null;
            currentOffer = null;
        }

        private IEnumerator DestroyOffer()
        {
            // Actions are unsubscribed and disposed first so none can raise Processed while the
            // popup hides.
            foreach (var action in actions)
            {
                action.Processed -= Action_Processed;
                action.Dispose();
            }

            actions.Clear();
            if (popupTemplate.view != null)
            {
                popupTemplate.Hide();
                // Destruction and bundle unloading wait until the hide animation has finished.
                while (popupTemplate.IsShowing)
                    yield return null;

                Destroy(popupTemplate.view);

                // Unloads the offer's bundle and, if one was shown, the confirm popup's bundle.
                if (currentOffer != null && currentOffer.UIData != null && currentOffer.UIData.prefabData != null)
                    assetManager.UnloadBundle(currentOffer.UIData.prefabData.aseetBundleUrl);
                if (currentConfirmUI != null && currentConfirmUI.prefabData != null)
                    assetManager.UnloadBundle(currentConfirmUI.prefabData.aseetBundleUrl);
            }
            if (timerCoroutine != null)
            {
                // Stops the countdown of a time offer that is closing.
                StopCoroutine(timerCoroutine);
                timerCoroutine = null;
            }
        }

        private void FinishOffersShowing()
        {
            waitIcon.SetActive(false);
            // Undoes StartOffersShowing's pause.
            Time.timeScale = 1f;
        }

        private IAdProvider GetAdProvider(AdData data)
        {
            // Providers are tried in list order and the first usable one wins. With
            // skipValidation, the first one present wins.
            foreach (var provider in data.adProviders)
            {
                IAdProvider adProvider;
                if (adProviders.TryGetValue(provider, out adProvider))
                    if (data.skipValidation || CanShowAd(data, adProvider))
                        return adProvider;
            }
            return null;
        }

        private bool HasValidTimeOffer()
        {
            return currentTimeOffer != null && currentTimeOffer.TimeLeft > 0 && currentTimeOffer.IsSupportTray;
        }

        /// <summary>
        /// Null UI data or prefab data counts as preloaded. The check recurses into confirmPopup,
        /// so a confirm bundle that is not ready blocks the whole offer.
        /// </summary>
        private bool IsOfferAssetBundlePreloaded(OfferUIData uiData)
        {
            var result = true;
            if (uiData != null && uiData.prefabData != null)
            {
                var url = uiData.prefabData.aseetBundleUrl;
                result = !assetManager.IsNeedToPreloadAssetBundle(url);
                if (result)
                {
                    result = IsOfferAssetBundlePreloaded(uiData.confirmPopup);
                }
            }
            return result;
        }

        private bool IsValidTimeOffer(OfferItem offer)
        {
            // An offer is eligible for the tray when its time is positive and its timer data
            // supports the tray.
            return offer.Data.time > 0 && offer.UIData != null && offer.UIData.timerData.supportTray;
        }

        private void LoadCurrentTimeOffer()
        {
            var json = PersistenceManager.GetString(TIME_OFFER_KEY, string.Empty);
            if (!string.IsNullOrEmpty(json))
            {
                TimeOffer timeOffer = null;
                // JSON that cannot be parsed is ignored, like an expired offer; neither case is
                // removed from storage here.
                try
                {
                    var serializer = new JSONDataSerializer();
                    timeOffer = serializer.Deserialize<TimeOffer>(json);
                }
                catch
                {
                    // ignored
                }

                if (timeOffer != null && timeOffer.TimeLeft > 0)
                {
                    currentTimeOffer = timeOffer;
                    if (currentOffersQueue == null)
                        TryToShowTimerIcon();
                }
            }
        }

        private IEnumerator NextPopup(OfferActionEventArgs e)
        {
            // With no confirm popup up, the offer is recorded, torn down and checked for
            // time-offer expiry, then the run either goes on or finishes.
            if (currentConfirmUI == null)
            {
                OnOfferDisplay(e);
                yield return StartCoroutine(DestroyOffer());
                CheckCurrentTimeOfferClosing(e);
                if (e.Succesfull)
                {
                    // The confirm popup takes over. Its own Processed event later reaches the else
                    // branch below, because currentConfirmUI is now set.
                    if (currentOffer.HasConfirmPopup)
                    {
                        ShowConfirmPopup(currentOffer.ConfirmPopup, e.GetPrize());
                    }
                    else
                    {
                        yield return StartCoroutine(ProcessSuccessfulOffer());
                    }
                }
                else
                {
                    SelectNextOffer();
                }
            }
            else
            {
                // Any outcome of a confirm popup ends the run.
                yield return StartCoroutine(ProcessSuccessfulOffer());
            }
        }

        private void OnOfferDisplay(OfferActionEventArgs e)
        {
            if (currentOffer != null)
            {
                // The product recorded is the one the event carries, otherwise the only product of
                // a single-product offer, otherwise null.
                ProductInfo product = null;
                if (e.Product != null)
                    product = e.Product;
                else if (currentOffer.Products.Count == 1)
                    product = currentOffer.Products[0];
                provider.OnOfferDisplay(currentOffer, currentLocation, product, gameBalance, e.UserAction, e.Converted);
            }
        }

        private IEnumerator ProcessSuccessfulOffer()
        {
            // The category is read before DeleteOffersQueue clears currentOffer.
            var isMonetizationOffer = currentOffer != null && currentOffer.CategoryType == OfferCategory.Monetization;
            yield return StartCoroutine(DestroyOffer());
            DeleteOffersQueue();
            // A purchase starts a SuccessfulPurchase run. The location check stops that run from
            // starting another one after itself.
            if (isMonetizationOffer && currentLocation != ScenarioLocation.SuccessfulPurchase)
            {
                EnterToOfferLocation(ScenarioLocation.SuccessfulPurchase);
            }
            // If the follow-up run started, its queue is set and the game stays paused; otherwise
            // the pause ends here.
            if (currentOffersQueue == null)
            {
                FinishOffersShowing();
                TryToShowTimerIcon();
            }
        }

        private void SaveCurrentTimeOffer()
        {
            // An empty string is stored when no valid time offer exists, and LoadCurrentTimeOffer
            // reads that as nothing saved.
            var value = string.Empty;
            if (HasValidTimeOffer())
            {
                var serializer = new JSONDataSerializer();
                value = serializer.Serialize(currentTimeOffer);
            }
            PersistenceManager.SetString(TIME_OFFER_KEY, value);
            PersistenceManager.Save();
        }

        private void SelectNextOffer()
        {
            // Calls itself to skip offers that cannot be shown until one is shown or the queue
            // empties. An empty queue ends the run.
            if (currentOffersQueue != null && currentOffersQueue.Count > 0)
            {
                currentOffer = currentOffersQueue.Dequeue();
                if (CanShowOffer(currentOffer))
                {
                    if (currentLocation == ScenarioLocation.BuyCoins)
                    {
                        Analytic.SendEvent("store_open");
                    }
                    // Tier data is set only for monetization and social offers, before their
                    // actions are built.
                    SetOfferTiers(currentOffer);
                    StartOfferCoroutine(currentOffer);
                }
                else
                {
                    SelectNextOffer();
                }
            }
            else
            {
                DeleteOffersQueue();
                FinishOffersShowing();
                TryToShowTimerIcon();
            }
        }

        private void SetOfferTiers(OfferItem offer)
        {
            if (offer.CategoryType == OfferCategory.Monetization ||
                offer.CategoryType == OfferCategory.Social)
            {
                provider.SetOfferTiers(offer);
            }
        }

        private GameObject SetupPopupTemplate(GameObject prefab, OfferUIData offerUI)
        {
            var popup = NGUITools.AddChild(popupTemplate.gameObject, prefab);
            // Kept as the template's view so DestroyOffer can hide and destroy this instance.
            popupTemplate.view = popup;

            var animation = popup.GetComponent<Animation>();
            popupTemplate.animatedComponent = animation;

            popupTemplate.hideAnimationName = offerUI.hideAnimationName;
            popupTemplate.showAnimationName = offerUI.showAnimationName;

            popupTemplate.soundKeyForHiding = offerUI.soundKeyForHiding;
            popupTemplate.soundKeyForShowing = offerUI.soundKeyForShowing;
            return popup;
        }

        private void ShowActions()
        {
            // Actions are shown in the factory's order. Showing stops after the first action that
            // reports Finished, so later ones are not shown.
            var actionsCount = actions.Count;
            for (var n = 0; n < actionsCount; n++)
            {
                if (actions != null)
                {
                    var action = actions[n];
                    action.Show();
                    if (action.Finished)
                        break;
                }
            }
        }

        private IEnumerator ShowOffer(OfferItem offer)
        {
            gameBalance = GameLogicAdapter.GameBalance;
            // Restarts the factory's product index so this offer's actions take its products from
            // the first one.
            actionsFactory.SetProducts(offer.Products);

            var data = offer.AdData;
            // The ad provider is chosen now; it is null if no listed provider can show.
            if (data != null)
                actionsFactory.SetAdProvider(GetAdProvider(data));

            var offerUI = offer.UIData;
            yield return StartCoroutine(ShowOfferUI(offerUI));
        }

        private IEnumerator ShowOfferUI(OfferUIData offerUI)
        {
            var prefabData = offerUI.prefabData;
            if (prefabData != null)
            {
                var action = new CheckAssetBundleAction(prefabData.aseetBundleUrl, ResourcesManager.Instance);
                action.Execute();
                // Polled with yield return null, which still advances while Time.timeScale is 0.
                while (!action.Finished)
                    yield return null;

                if (string.IsNullOrEmpty(action.Error))
                {
                    var request = assetManager.LoadAssetFromAssetBundleAsync(prefabData.prefabName, prefabData.aseetBundleUrl, typeof(GameObject));
                    yield return request;
                    if (request.asset != null)
                    {
                        ShowPopup((GameObject) request.asset, offerUI);
                    }
                    else
                    {
                        var message = $"Failed to load prefab {prefabData.prefabName} from offer {prefabData.aseetBundleUrl}";
                        Analytic.SendEvent(message);
                        Logger.LogError(message, "OFFERS_PROVIDER");
                        // Stops every coroutine on this manager, so a ShowOffer or ShowTimeOffer
                        // waiting on this load does not resume, before moving on to the next
                        // offer.
                        StopAllCoroutines();
                        SelectNextOffer();
                    }
                }
                else
                {
                    var message = $"Failed to load offer {prefabData.aseetBundleUrl} with error {action.Error}";
                    Analytic.SendEvent(message);
                    Logger.LogError(message, "OFFERS_PROVIDER");
                    StopAllCoroutines();
                    SelectNextOffer();
                }
            }
            else
            {
                // Offers without a prefab still get their actions, built with null elements.
                ShowPopup(null, offerUI);
            }
        }

        private void ShowPopup(GameObject prefab, OfferUIData offerUI)
        {
            GameObject view = null;
            if (prefab != null)
            {
                view = SetupPopupTemplate(prefab, offerUI);
                popupTemplate.Show();
            }
            CreateActions(view, offerUI);
            ShowActions();
        }

        private IEnumerator ShowTimeOffer(TimeOffer timeOffer)
        {
            currentTimeOffer = timeOffer;
            // currentOffer is set here because the tray path does not go through SelectNextOffer.
            currentOffer = timeOffer.Offer;
            yield return StartCoroutine(ShowOffer(timeOffer.Offer));
            // The timer starts only on first display; reopening from the tray keeps the original
            // countdown.
            if (!timeOffer.Started)
                timeOffer.StartTimer();
            SaveCurrentTimeOffer();
            // Started after the popup and its actions exist. It is stored so DestroyOffer can stop
            // it.
            timerCoroutine = StartCoroutine(UpdateTimer(timeOffer));
        }

        private void StartOfferCoroutine(OfferItem offer)
        {
            // A positive time makes this a timed offer, reused through CreateTimeOffer when its id
            // matches the saved one.
            if (offer.Data.time > 0)
            {
                var timeOffer = CreateTimeOffer(offer);
                StartCoroutine(ShowTimeOffer(timeOffer));
            }
            else
            {
                StartCoroutine(ShowOffer(offer));
            }
        }

        private void StartOffersShowing()
        {
            waitIcon.SetActive(true);
            // A time scale of 0 freezes time-scaled gameplay while popups show; these coroutines
            // keep running frame by frame.
            Time.timeScale = 0f;
        }

        private void Subscribe()
        {
            applicationManager = ApplicationManager.Instance;
            applicationManager.SessionStart += ApplicationManager_SessionStart;
            applicationManager.SessionEnd += ApplicationManager_SessionEnd;

            var paymentManager = PaymentManager.Instance;
            paymentManager.PurchaseSucceeded += PaymentManager_PurchaseSucceeded;
            paymentManager.PurchaseError += PaymentManager_PurchaseError;
        }

        private void TimeOut()
        {
            foreach (var action in actions)
            {
                // Each action decides for itself what expiry means, for example BuyCoinsAction
                // disabling its button.
                action.TimeOut();
            }
        }

        private void TryToShowTimerIcon()
        {
            if (HasValidTimeOffer())
                if (scenesManager.IsLobby || scenesManager.IsGame)
                    timerIcon.Show(currentTimeOffer);
        }

        private IEnumerator UpdateTimer(TimeOffer timeOffer)
        {
            if (actions.Count > 0)
            {
                var timerData = timeOffer.TimerData;
                // The timer blocks and label are looked up through the first action's elements,
                // and the label is the first UILabel under the time label element.
                var action = actions[0];
                var ordinaryBlock = action.GetGameObjectById(timerData.ordinaryBlockId);
                var clockBlock = action.GetGameObjectById(timerData.clockBlockId);
                var clockBlockTimeIsUp = action.GetGameObjectById(timerData.clockBlockTimeIsUpId);
                var label = action.GetUIElementById(timerData.timeLabelId).GetComponentsInChildren<UILabel>(true)[0];

                // The clock block is switched on only when an ordinary block exists to replace.
                if (ordinaryBlock != null)
                {
                    ordinaryBlock.SetActive(false);
                    clockBlock.SetActive(true);
                }
                // lastTimeLeft starts at 0, so the first positive value updates the label. After
                // that the label changes only when TimeLeft changes, and the loop exits once it
                // reaches 0 or less.
                int lastTimeLeft = 0;
                int timeLeft;
                do
                {
                    timeLeft = timeOffer.TimeLeft;
                    if (timeLeft != lastTimeLeft)
                    {
                        lastTimeLeft = timeLeft;
                        label.text = timerData.fullFormat ? timeOffer.TimeLeftString(FormatUtility.TimeFormat.HMS) : timeOffer.TimeLeftString();
                    }
                    yield return null;
                } while (timeLeft > 0);

                // The time-is-up block replaces the clock only if it exists.
                if (clockBlockTimeIsUp != null)
                {
                    clockBlock.SetActive(false);
                    clockBlockTimeIsUp.SetActive(true);
                }

                TimeOut();
            }
        }

        #region public methods

        /// <summary>
        /// Асетбандлы используемые для загрузки префаб оферов
        /// </summary>
        public List<string> AssetBundles { get; set; }

        /// <summary>
        /// Показывает возможность работы провайдера оферов
        /// </summary>
        public bool Initialized { get; private set; }

        #endregion public methods
    }
}
