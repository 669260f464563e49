/*
 * Exposes the Tapjoy offer wall as an ad provider; interstitials and rewarded videos are reported
 * unavailable and throw if shown. Initialize runs an InitializeAction that connects to Tapjoy and
 * retries after failures. It then collects any currency balance by spending it, and its Finish
 * handler records that amount as InitialReward, marks the manager initialized, raises Initialized
 * and preloads the offer wall placement. ShowOfferWall runs an OfferWallAction that collects the
 * balance the same way after the wall is dismissed and raises CloseOfferWall with it as
 * RewardCoins. Both actions share the currency flow in TapJoyAction and log through the manager,
 * whose latest message becomes StateMassage.
 */
using System;
using System.Collections;
using UnityEngine;
using TapjoyUnity;

namespace Offers
{
    public class TapJoyManager : IAdProvider
    {
        public event EventHandler Initialized;

        public event EventHandler<AdClosedEventArgs> CloseAd;
        public event EventHandler<OfferWallClosedEventArgs> CloseOfferWall;
        public event EventHandler AdStarted;

        /// <summary>
        /// Seconds to wait before reconnecting after a failed connect; it is passed to
        /// WaitForSeconds.
        /// </summary>
        private const float RECONECT_DELAY = 60;

        private readonly MonoBehaviour contextBehaviour;
        /// <summary>
        /// Stays null until initialization finishes and PreloadAd creates it, which is why
        /// CanShowOfferWall checks for null.
        /// </summary>
        private TJPlacement offerwallPlacement;

        public TapJoyManager(MonoBehaviour contextBehaviour)
        {
            this.contextBehaviour = contextBehaviour;
        }

        /// <summary>
        /// Detaching from Finish first means this one-shot action keeps no handler from the manager
        /// once it is done.
        /// </summary>
        private void InitializeAction_Finish(object sender, EventArgs e)
        {
            LogMessage("TapJoy: InitializeAction_Finish");
            var action = (TapJoyAction)sender;
            action.Finish -= InitializeAction_Finish;
            // Reward holds whatever balance was spent while connecting, or 0 if the balance was
            // empty or a currency call failed.
            InitialReward = action.Reward;

            IsInitialized = true;
            OnInitialized();

            // The placement is requested only after connection, so the offer wall becomes showable
            // only after Initialized has fired.
            PreloadAd();
        }

        private void OfferWallAction_Finish(object sender, EventArgs e)
        {
            LogMessage("TapJoy: OfferWallAction_Finish");
            var action = (TapJoyAction)sender;
            action.Finish -= OfferWallAction_Finish;

            // The coins reported are those spent by the action after dismissal; for example, a
            // balance of 150 spent successfully gives RewardCoins 150.
            OnCloseOfferWall(new OfferWallClosedEventArgs { RewardCoins = action.Reward });
        }

        private void PreloadAd()
        {
            LogMessage("TapJoy: PreloadAd");
            // Request failures are only logged, so CanShowOfferWall stays false until some later
            // request succeeds.
            TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;

            offerwallPlacement = TJPlacement.CreatePlacement("GetCoins");
            offerwallPlacement.RequestContent();
        }

        private void HandlePlacementRequestFailure(TJPlacement placement, string error)
        {
            LogMessage("TapJoy: HandlePlacementRequestFailure" + error);
        }

        /// <summary>
        /// Every message, including those from nested actions, overwrites StateMassage, so
        /// StateMassage always shows the latest step.
        /// </summary>
        protected void LogMessage(string message)
        {
            StateMassage = message;
            Logger.Log(message, "TAP_JOY");
        }

        private void OnInitialized()
        {
            if (Initialized != null)
                Initialized(this, EventArgs.Empty);
        }

        private void OnCloseOfferWall(OfferWallClosedEventArgs e)
        {
            var handler = CloseOfferWall;
            if (handler != null)
                handler(this, e);
        }

        protected void OnCloseAd(AdClosedEventArgs e)
        {
            var handler = CloseAd;
            if (handler != null)
                handler(this, e);
        }

        public int InitialReward { get; private set; }

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Returns true unconditionally, with no configuration check.
        /// </summary>
        public bool IsSupported
        {
            get { return true; }
        }

        public string StateMassage { get; private set; }

        #region public methods

        /// <summary>
        /// Only the offer wall is offered here; the two ad checks return false so callers avoid
        /// ShowInterstitial and ShowRewardedVideo, which throw.
        /// </summary>
        public bool CanShowInterstitial()
        {
            return false;
        }

        public bool CanShowRewardedVideo()
        {
            return false;
        }

        /// <summary>
        /// Ready means the placement exists and the SDK reports its content loaded; each call also
        /// logs the result.
        /// </summary>
        public bool CanShowOfferWall()
        {
            var result = offerwallPlacement != null && offerwallPlacement.IsContentReady();
            LogMessage(string.Format("TapJoy: canShowOfferWall {0}", result));
            return result;
        }

        /// <summary>
        /// Finishing is asynchronous: InitialReward and IsInitialized change only when the action's
        /// Finish event arrives.
        /// </summary>
        public void Initialize()
        {
            LogMessage("TapJoy: Initialize");
            var action = new InitializeAction(contextBehaviour, this);
            action.Finish += InitializeAction_Finish;
            action.Execute();
        }

        /// <summary>
        /// Pausing is left to the SDK; nothing is done here.
        /// </summary>
        public void OnApplicationPause(bool pauseStatus)
        {
        }

        public void ShowInterstitial()
        {
            throw new NotSupportedException();
        }

        public void ShowRewardedVideo()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// offerwallPlacement is set only after initialization, so callers check CanShowOfferWall
        /// before calling this.
        /// </summary>
        public void ShowOfferWall()
        {
            LogMessage("TapJoy: ShowOfferWall");
            var action = new OfferWallAction(this, offerwallPlacement);
            action.Finish += OfferWallAction_Finish;
            action.Execute();
        }

        #endregion

        /// <summary>
        /// One-shot asynchronous step that subscribes to Tapjoy's static currency events on Execute
        /// and ends in FinishAction. Every path through the currency handlers ends there, with
        /// Reward set to the collected amount or 0.
        /// </summary>
        private abstract class TapJoyAction : ExecutingAction
        {
            public event EventHandler Finish;

            private readonly TapJoyManager manager;

            /// <summary>
            /// Set before spending, so a successful spend keeps the full balance as the reward
            /// while a failed spend resets it to 0.
            /// </summary>
            public int Reward { get; private set; }

            protected abstract string Name { get; }

            protected TapJoyAction(TapJoyManager manager)
            {
                this.manager = manager;
            }

            /// <summary>
            /// Subscribing happens before subclasses start SDK work, so responses arriving right
            /// after their calls are not missed.
            /// </summary>
            public override void Execute()
            {
                Subscribe();
            }

            /// <summary>
            /// Only requests the balance; the result arrives through the balance response handlers
            /// subscribed in Subscribe.
            /// </summary>
            protected void GetReward()
            {
                LogMessage("TapJoy: GetReward");
                Tapjoy.GetCurrencyBalance();
            }

            /// <summary>
            /// Must mirror Subscribe exactly, because the Tapjoy events are static and stale
            /// handlers would keep reacting to later actions.
            /// </summary>
            protected virtual void Unsubscribe()
            {
                Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
                Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;
                Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
                Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
            }

            /// <summary>
            /// Subclasses override this and call the base first to add their own SDK events.
            /// </summary>
            protected virtual void Subscribe()
            {
                Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
                Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
                Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
                Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
            }

            void HandleGetCurrencyBalanceResponseFailure(string errormessage)
            {
                LogMessage("TapJoy: HandleGetCurrencyBalanceResponseFailure");
                Reward = 0;
                FinishAction();
            }

            /// <summary>
            /// A positive balance is spent in full so the same coins are not collected twice; zero
            /// or less finishes at once, leaving Reward at its default 0.
            /// </summary>
            void HandleGetCurrencyBalanceResponse(string currencyname, int balance)
            {
                LogMessage(string.Format("TapJoy: HandleGetCurrencyBalanceResponse currencyname - {0} balance - {1}", currencyname, balance));

                if (balance > 0)
                {
                    Reward = balance;
                    Tapjoy.SpendCurrency(balance);
                }
                else
                {
                    FinishAction();
                }
            }

            /// <summary>
            /// A failed spend reports no reward even though a balance was seen, so the caller
            /// credits nothing.
            /// </summary>
            void HandleSpendCurrencyResponseFailure(string errormessage)
            {
                LogMessage("TapJoy: HandleSpendCurrencyResponseFailure");
                Reward = 0;
                FinishAction();
            }

            /// <summary>
            /// The spend succeeded and Reward already holds the spent amount; the balance reported
            /// here is not used.
            /// </summary>
            void HandleSpendCurrencyResponse(string currencyname, int balance)
            {
                LogMessage(string.Format("TapJoy: HandleSpendCurrencyResponse currencyname - {0} balance - {1}", currencyname, balance));
                FinishAction();
            }

            /// <summary>
            /// Prefixes the action name; for example, "TapJoy: GetReward" from InitializeAction
            /// logs as "InitializeActionTapJoy: GetReward".
            /// </summary>
            protected void LogMessage(string message)
            {
                manager.LogMessage(Name + message);
            }

            /// <summary>
            /// Unsubscribes first so later SDK callbacks cannot re-enter this finished action, then
            /// notifies listeners, then calls the base class's InvokeNextActions.
            /// </summary>
            private void FinishAction()
            {
                Unsubscribe();
                OnFinish();
                InvokeNextActions();
            }

            private void OnFinish()
            {
                if (Finish != null)
                {
                    Finish(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Connects to Tapjoy if needed, then collects the balance; it finishes only through the
        /// shared currency handlers.
        /// </summary>
        private class InitializeAction : TapJoyAction
        {
            private readonly MonoBehaviour contextBehaviour;

            protected override string Name { get { return "InitializeAction"; } }

            public InitializeAction(MonoBehaviour contextBehaviour, TapJoyManager manager) : base(manager)
            {
                this.contextBehaviour = contextBehaviour;
            }

            public override void Execute()
            {
                base.Execute();

                // When already connected, the connect events will not fire, so the balance is
                // requested directly.
                if (Tapjoy.IsConnected)
                {
                    LogMessage("TapJoy: IsConnected");
                    GetReward();
                }
                else
                {
                    LogMessage("TapJoy: StartCoroutine(Connect)");
                    contextBehaviour.StartCoroutine(Connect(0));
                }
            }

            /// <summary>
            /// Connect events are added on top of the currency events so the retry and success
            /// paths run while the action is live.
            /// </summary>
            protected override void Subscribe()
            {
                base.Subscribe();

                Tapjoy.OnConnectSuccess += Tapjoy_OnConnectSuccess;
                Tapjoy.OnConnectFailure += Tapjoy_OnConnectFailure;
            }

            protected override void Unsubscribe()
            {
                base.Unsubscribe();

                Tapjoy.OnConnectSuccess -= Tapjoy_OnConnectSuccess;
                Tapjoy.OnConnectFailure -= Tapjoy_OnConnectFailure;
            }

            /// <summary>
            /// With no network, waits frame by frame until the network is reachable and then
            /// connects without the delay. Otherwise it waits delaySeconds first, which is 0 for
            /// the first attempt and 60 after a failure.
            /// </summary>
            private IEnumerator Connect(float delaySeconds)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    while (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        yield return null;
                    }
                }
                else
                {
                    if (delaySeconds > 0)
                    {
                        yield return new WaitForSeconds(delaySeconds);
                    }
                }

                Tapjoy.Connect();                
            }

            /// <summary>
            /// Each failure schedules another delayed attempt, so connecting repeats every 60
            /// seconds until it succeeds.
            /// </summary>
            private void Tapjoy_OnConnectFailure()
            {
                LogMessage("TapJoy: ConnectFailure");

                // An already connected SDK needs no retry.
                if (Tapjoy.IsConnected)
                {
                    return;
                }

                contextBehaviour.StartCoroutine(Connect(RECONECT_DELAY));
            }

            /// <summary>
            /// After connecting, the flow continues into the shared balance collection, which
            /// eventually finishes the action.
            /// </summary>
            private void Tapjoy_OnConnectSuccess()
            {
                GetReward();
            }
        }

        /// <summary>
        /// Shows the preloaded offer wall and, once it is dismissed, collects the currency earned
        /// there.
        /// </summary>
        private class OfferWallAction : TapJoyAction
        {
            private readonly TJPlacement offerwallPlacement;

            protected override string Name { get { return "OfferWallAction"; } }

            public OfferWallAction(TapJoyManager manager, TJPlacement offerwallPlacement) : base(manager)
            {
                this.offerwallPlacement = offerwallPlacement;
            }

            /// <summary>
            /// Base Execute subscribes first so the show, video and dismiss callbacks are caught.
            /// </summary>
            public override void Execute()
            {
                base.Execute();

                offerwallPlacement.ShowContent();
            }

            protected override void Unsubscribe()
            {
                base.Unsubscribe();

                TJPlacement.OnVideoStart -= HandleVideoStart;
                TJPlacement.OnVideoError -= HandleVideoError;
                TJPlacement.OnVideoComplete -= HandleVideoComplete;
                TJPlacement.OnContentShow -= HandlePlacementContentShow;
                TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
            }

            /// <summary>
            /// The placement and video events are static, so they are removed in Unsubscribe when
            /// the action finishes.
            /// </summary>
            protected override void Subscribe()
            {
                base.Subscribe();

                TJPlacement.OnVideoStart += HandleVideoStart;
                TJPlacement.OnVideoError += HandleVideoError;
                TJPlacement.OnVideoComplete += HandleVideoComplete;
                TJPlacement.OnContentShow += HandlePlacementContentShow;
                TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
            }

            /// <summary>
            /// Undoes HandleVideoStart: quitting on pause is allowed again and sound is restored;
            /// HandleVideoError does the same.
            /// </summary>
            void HandleVideoComplete(TJPlacement placement)
            {
                LogMessage("TapJoy: HandleVideoComplete");
                ApplicationManager.CanQuitOnPause = true;
                AudioManager.RestoreSound();
            }

            void HandleVideoError(TJPlacement placement, string errormessage)
            {
                LogMessage("TapJoy: HandleVideoError");
                ApplicationManager.CanQuitOnPause = true;
                AudioManager.RestoreSound();
            }

            /// <summary>
            /// While a video plays, quitting on pause is blocked and game sound is paused.
            /// </summary>
            void HandleVideoStart(TJPlacement placement)
            {
                LogMessage("TapJoy: HandleVideoStart");
                ApplicationManager.CanQuitOnPause = false;
                AudioManager.PauseSound();
            }

            /// <summary>
            /// Dismissal is the point where the action turns to collecting currency.
            /// </summary>
            void HandlePlacementContentDismiss(TJPlacement placement)
            {
                LogMessage("TapJoy: HandlePlacementContentDismiss");
                // Content is requested again only if it is not ready, so the next CanShowOfferWall
                // can become true.
                if (!placement.IsContentReady())
                {
                    placement.RequestContent();
                }
                // Starts the balance and spend sequence whose end raises the Finish event and so
                // CloseOfferWall.
                GetReward();
            }

            void HandlePlacementContentShow(TJPlacement placement)
            {
                LogMessage("TapJoy: HandlePlacementContentShow");
            }
        }
    }
}
