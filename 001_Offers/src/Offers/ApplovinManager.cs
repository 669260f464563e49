/*
 * Drives the AppLovin SDK as an IAdProvider through static AppLovin calls, with an
 * ApplovinListener component receiving the SDK's callbacks. Initialize must run first: it creates
 * the listener GameObject, registers its name with the SDK, sets the SDK key, initializes, and
 * preloads one interstitial and one rewarded video. Show calls pause sound, block quitting on
 * pause and clear the listener's click flag. The listener's close events undo this, request the
 * next ad and pass the close on as CloseAd. Failed loads are retried by coroutines run on the
 * listener.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Offers
{
    public class ApplovinManager : IAdProvider
    {
        private const string LISTENER_NAME = "ApplovinListener";
        /// <summary>
        /// Used both as the GameObject name and as the name passed to SetUnityAdListener, so the
        /// two always match.
        /// </summary>
        private readonly string listenerName;
        /// <summary>
        /// Null until Initialize runs; the Show methods dereference it and throw before then.
        /// </summary>
        private ApplovinListener listener;
        public event EventHandler AdStarted;
        public event EventHandler<AdClosedEventArgs> CloseAd;
        public event EventHandler<OfferWallClosedEventArgs> CloseOfferWall;

        public bool IsSupported
        {
            get
            {
                // Always true, because no configuration value is checked, not even the SDK key.
                return true;
            }
        }

        public string StateMassage { get; private set; }

        /// <summary>
        /// The SDK sends its messages to the listener registered last, under its object's name.
        /// </summary>
        public ApplovinManager(string listenerName = LISTENER_NAME)
        {
            this.listenerName = listenerName;
        }

        public bool CanShowInterstitial()
        {
            bool result = AppLovin.HasPreloadedInterstitial();
            LogMessage(string.Format("Applovin: CanShowInterstitial {0}", result));
            return result;
        }

        public bool CanShowOfferWall()
        {
            return false;
        }

        public bool CanShowRewardedVideo()
        {
            bool result = AppLovin.IsIncentInterstitialReady();
            LogMessage(string.Format("Applovin: CanShowRewardedVideo {0}", result));
            return result;
        }

        public void Initialize()
        {
            // The listener is created and subscribed before SetUnityAdListener and InitializeSdk,
            // so its handlers are attached before any load is requested.
            CreateListener(listenerName);
            AppLovin.SetUnityAdListener(listenerName);
            Configuration configuration = Configuration.Instance;
            AppLovin.SetSdkKey(configuration.applovinSdkKey);
            AppLovin.InitializeSdk();
            AppLovin.PreloadInterstitial();
            AppLovin.LoadRewardedInterstitial();
        }

        public void OnApplicationPause(bool pauseStatus)
        {
        }

        public void ShowInterstitial()
        {
            ApplicationManager.CanQuitOnPause = false;
            AudioManager.PauseSound();
            // Clears the click flag so that a click on an earlier ad is not reported for this one.
            listener.Reset();
            AppLovin.ShowInterstitial();
            LogMessage("Applovin: ShowInterstitial");
        }

        public void ShowOfferWall()
        {
            throw new NotSupportedException();
        }

        public void ShowRewardedVideo()
        {
            ApplicationManager.CanQuitOnPause = false;
            AudioManager.PauseSound();
            listener.Reset();
            // Sound and CanQuitOnPause stay changed until the listener reports HIDDENREWARDED or
            // USERDECLINED.
            AppLovin.ShowRewardedInterstitial();
            LogMessage("Applovin: ShowRewardedVideo");
        }

        private void CreateListener(string name)
        {
            var obj = new GameObject
            {
                name = name
            };
            // DontDestroyOnLoad keeps the listener, and the coroutines running on it, alive across
            // scene loads.
            UnityEngine.Object.DontDestroyOnLoad(obj);
            listener = obj.AddComponent<ApplovinListener>();
            listener.CloseInterstitital += Listener_CloseInterstitital;
            listener.CloseRewardedVideo += Listener_CloseRewardedVideo;
            listener.FailedToLoadInterstitital += Listener_FailedToLoadInterstitital;
            listener.FailedToLoadRewardedVideo += Listener_FailedToLoadRewardedVideo;
            listener.DidCacheInterstitial += Listener_DidCacheInterstitial;
            listener.DidCacheRewardedVideo += Listener_DidCacheRewardedVideo;
            listener.Displayed_Interstitial += Listener_Displayed_Interstitial;
            listener.Displayed_RewardedVideo += Listener_Displayed_RewardedVideo;
        }

        private void LoadInterstitial()
        {
            LogMessage("Applovin: LoadInterstitial");
            AppLovin.PreloadInterstitial();
        }

        private void LoadRewardedVideo()
        {
            LogMessage("Applovin: RewardedVideo");
            AppLovin.LoadRewardedInterstitial();
        }

        private void LogMessage(string message)
        {
            StateMassage = message;
            Logger.Log(message, "AD_PLUGINS");
        }

        private void OnAdStarted()
        {
            EventHandler handler = AdStarted;
            if(handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnCloseAd(AdClosedEventArgs e)
        {
            EventHandler<AdClosedEventArgs> handler = CloseAd;
            if(handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Checks reachability once, at the start. If the device is offline, it polls each frame
        /// until connected and loads at once. If it is online, it waits a fixed 30 s, while
        /// ReloadRewardedVideo waits 60 s; a failure at t=0 with the device online gives a new
        /// interstitial request near t=30 s.
        /// </summary>
        private IEnumerator ReloadInterstitital()
        {
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                while(Application.internetReachability == NetworkReachability.NotReachable)
                {
                    yield return null;
                }
                LoadInterstitial();
            }
            else
            {
                yield return new WaitForSeconds(30f);
                LoadInterstitial();
            }
        }

        private IEnumerator ReloadRewardedVideo()
        {
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                while(Application.internetReachability == NetworkReachability.NotReachable)
                {
                    yield return null;
                }
                LoadRewardedVideo();
            }
            else
            {
                yield return new WaitForSeconds(60f);
                LoadRewardedVideo();
            }
        }

        /// <summary>
        /// State is restored and the next interstitial requested before CloseAd is raised, so
        /// subscribers already see sound restored and quitting allowed.
        /// </summary>
        private void Listener_CloseInterstitital(object sender, AdClosedEventArgs e)
        {
            ApplicationManager.CanQuitOnPause = true;
            AudioManager.RestoreSound();
            LoadInterstitial();
            OnCloseAd(e);
        }

        private void Listener_CloseRewardedVideo(object sender, AdClosedEventArgs e)
        {
            ApplicationManager.CanQuitOnPause = true;
            AudioManager.RestoreSound();
            LoadRewardedVideo();
            OnCloseAd(e);
        }

        private void Listener_DidCacheInterstitial(object sender, EventArgs e)
        {
            LogMessage("Applovin: DidCacheInterstitial");
        }

        private void Listener_DidCacheRewardedVideo(object sender, EventArgs e)
        {
            LogMessage("Applovin: DidCacheRewardedVideo");
        }

        /// <summary>
        /// AdStarted comes from the SDK's display message, not from the Show call.
        /// </summary>
        private void Listener_Displayed_Interstitial(object sender, EventArgs e)
        {
            LogMessage("Applovin: Displayed_Interstitial");
            OnAdStarted();
        }

        private void Listener_Displayed_RewardedVideo(object sender, EventArgs e)
        {
            LogMessage("Applovin: Displayed_RewardedVideo");
            OnAdStarted();
        }

        private void Listener_FailedToLoadInterstitital(object sender, EventArgs e)
        {
            LogMessage("Applovin: FailedToLoadInterstitital");
            // Coroutines run on the listener because this class is not a MonoBehaviour; each
            // failure starts a separate one.
            listener.StartCoroutine(ReloadInterstitital());
        }

        private void Listener_FailedToLoadRewardedVideo(object sender, EventArgs e)
        {
            LogMessage("Applovin: FailedToLoadRewardedVideo");
            listener.StartCoroutine(ReloadRewardedVideo());
        }
    }
}
