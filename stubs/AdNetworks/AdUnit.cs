// Stand-in for the ad networks' servers and native players (shared by the Chartboost, Appnext, AppLovin, Vungle,
// Tapjoy and Unity Ads stand-ins): one ad slot that loads and shows. The network answers on the next frame; a
// load fails with no internet or when a test sets Fails. A shown ad plays a moment (PlaySeconds, unscaled) and
// closes, clicked when a test sets Clicks; a show with nothing loaded fails, then closes, on the next frame.
using System;
using System.Collections;
using UnityEngine;

namespace AdNetworks
{
    public class AdUnit
    {
        public static bool Fails;
        public static bool Clicks;
        public const float PlaySeconds = 0.25f;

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

        // Set by an SDK that loads its ads itself: a load that failed for want of internet is made again once the
        // device is on line.
        public bool ReloadsWhenOnline;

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
                    if (ReloadsWhenOnline && !Fails)
                    {
                        Run(LoadWhenOnline());
                    }
                    return;
                }
                IsLoaded = true;
                if (Loaded != null) Loaded();
            });
        }

        public void Show()
        {
            if (!IsLoaded)
            {
                Later(() =>
                {
                    if (LoadFailed != null) LoadFailed("no ad loaded");
                    if (Closed != null) Closed(false);
                });
                return;
            }
            IsLoaded = false;
            if (Displayed != null) Displayed();
            Run(Play(Clicks));
        }

        // Runs the action on the next frame.
        public static void Later(Action action)
        {
            Run(NextFrame(action));
        }

        private static void Run(IEnumerator routine)
        {
            if (runner == null)
            {
                var obj = new GameObject { name = "AdNetworks" };
                UnityEngine.Object.DontDestroyOnLoad(obj);
                runner = obj.AddComponent<AdNetworkRunner>();
            }
            runner.StartCoroutine(routine);
        }

        private static IEnumerator NextFrame(Action action)
        {
            yield return null;
            action();
        }

        // The ad plays in real time: the game's timeScale doesn't reach the native player.
        private IEnumerator Play(bool click)
        {
            var end = Time.unscaledTime + PlaySeconds;
            while (Time.unscaledTime < end)
            {
                yield return null;
            }
            if (Closed != null) Closed(click);
        }

        private IEnumerator LoadWhenOnline()
        {
            while (Application.internetReachability == NetworkReachability.NotReachable)
            {
                yield return null;
            }
            Load();
        }
    }

    public class AdNetworkRunner : MonoBehaviour
    {
    }
}
