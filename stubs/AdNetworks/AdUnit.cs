// Stand-in for the ad networks' servers and native players (shared by the Chartboost, Appnext, AppLovin, Vungle,
// Tapjoy and Unity Ads stand-ins): one ad slot that loads and shows. The network answers on the next frame; a
// load fails with no internet or when a test sets Fails, and a shown ad is clicked when a test sets Clicks.
using System;
using System.Collections;
using UnityEngine;

namespace AdNetworks
{
    public class AdUnit
    {
        public static bool Fails;
        public static bool Clicks;

        private static AdNetworkRunner runner;

        static AdUnit()
        {
            Engine.OnReset(() =>
            {
                Fails = false;
                Clicks = false;
                runner = null;
            });
        }

        public event Action Loaded;
        public event Action<string> LoadFailed;
        public event Action Displayed;
        public event Action<bool> Closed;

        public bool IsLoaded { get; private set; }

        private bool loading;

        // One request at a time: a load asked for while one is on its way is that same load.
        public void Load()
        {
            if (loading)
            {
                return;
            }
            loading = true;
            Later(() =>
            {
                loading = false;
                if (Fails || Application.internetReachability == NetworkReachability.NotReachable)
                {
                    if (LoadFailed != null) LoadFailed(Fails ? "no fill" : "no internet");
                    return;
                }
                IsLoaded = true;
                if (Loaded != null) Loaded();
            });
        }

        // Nothing shows when no ad is loaded.
        public void Show()
        {
            if (!IsLoaded)
            {
                return;
            }
            IsLoaded = false;
            if (Displayed != null) Displayed();
            var click = Clicks;
            Later(() =>
            {
                if (Closed != null) Closed(click);
            });
        }

        // Runs the action on the next frame.
        public static void Later(Action action)
        {
            if (runner == null)
            {
                var obj = new GameObject { name = "AdNetworks" };
                UnityEngine.Object.DontDestroyOnLoad(obj);
                runner = obj.AddComponent<AdNetworkRunner>();
            }
            runner.StartCoroutine(NextFrame(action));
        }

        private static IEnumerator NextFrame(Action action)
        {
            yield return null;
            action();
        }
    }

    public class AdNetworkRunner : MonoBehaviour
    {
    }
}
