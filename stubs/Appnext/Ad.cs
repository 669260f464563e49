// Stand-in for the Appnext SDK: each ad (interstitial, fullscreen video, rewarded video) is one placement that
// loads and shows through AdUnit, answering through its delegates on the next frame.
using AdNetworks;

namespace appnext
{
    public delegate void AdHandler(Ad ad);

    public delegate void AdErrorHandler(Ad ad, string error);

    public abstract class Ad
    {
        public event AdHandler onAdLoadedDelegate;
        public event AdHandler onAdOpenedDelegate;
        public event AdHandler onAdClickedDelegate;
        public event AdHandler onAdClosedDelegate;
        public event AdErrorHandler onAdErrorDelegate;

        private readonly AdUnit unit = new AdUnit();

        /// <summary>
        /// placementId is ignored in this stub, unlike the Appnext SDK, where it chooses the
        /// placement whose ads are loaded and shown.
        /// </summary>
        protected Ad(string placementId)
        {
            unit.Loaded += () => Raise(onAdLoadedDelegate);
            unit.LoadFailed += error =>
            {
                if (onAdErrorDelegate != null) onAdErrorDelegate(this, error);
            };
            unit.Displayed += () => Raise(onAdOpenedDelegate);
            unit.Closed += click =>
            {
                if (click)
                {
                    Raise(onAdClickedDelegate);
                }
                Raise(onAdClosedDelegate);
            };
        }

        public void loadAd()
        {
            unit.Load();
        }

        public void showAd()
        {
            unit.Show();
        }

        public bool isAdLoaded()
        {
            return unit.IsLoaded;
        }

        private void Raise(AdHandler handler)
        {
            if (handler != null) handler(this);
        }
    }

    public class Interstitial : Ad
    {
        public Interstitial(string placementId) : base(placementId) { }
    }

    public class FullscreenVideo : Ad
    {
        public FullscreenVideo(string placementId) : base(placementId) { }
    }

    public class RewardedVideo : Ad
    {
        public RewardedVideo(string placementId) : base(placementId) { }
    }
}
