// Stand-in for the Tapjoy SDK: Connect, the currency balance (0 unless the host or a test credits it) and its
// spending answer through the static events on the next frame; a request fails with no internet or when
// AdUnit.Fails is set. A placement's content is ready after RequestContent and is dismissed once ShowContent has
// played it.
using System;
using AdNetworks;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public const string CURRENCY_NAME = "coins";

        public static event Action OnConnectSuccess;
        public static event Action OnConnectFailure;
        public static event Action<string, int> OnGetCurrencyBalanceResponse;
        public static event Action<string> OnGetCurrencyBalanceResponseFailure;
        public static event Action<string, int> OnSpendCurrencyResponse;
        public static event Action<string> OnSpendCurrencyResponseFailure;

        private static int balance;

        static Tapjoy()
        {
            Engine.OnReset(() =>
            {
                OnConnectSuccess = null;
                OnConnectFailure = null;
                OnGetCurrencyBalanceResponse = null;
                OnGetCurrencyBalanceResponseFailure = null;
                OnSpendCurrencyResponse = null;
                OnSpendCurrencyResponseFailure = null;
                IsConnected = false;
                balance = 0;
            });
        }

        public static bool IsConnected { get; private set; }

        // Currency the user earned on the network (offers done on the wall), as the host or a test grants it.
        public static void Credit(int amount)
        {
            balance += amount;
        }

        public static void Connect()
        {
            AdUnit.Later(() =>
            {
                if (Failing())
                {
                    if (OnConnectFailure != null) OnConnectFailure();
                    return;
                }
                IsConnected = true;
                if (OnConnectSuccess != null) OnConnectSuccess();
            });
        }

        public static void GetCurrencyBalance()
        {
            AdUnit.Later(() =>
            {
                if (!IsConnected || Failing())
                {
                    if (OnGetCurrencyBalanceResponseFailure != null) OnGetCurrencyBalanceResponseFailure("request failed");
                    return;
                }
                if (OnGetCurrencyBalanceResponse != null) OnGetCurrencyBalanceResponse(CURRENCY_NAME, balance);
            });
        }

        public static void SpendCurrency(int amount)
        {
            AdUnit.Later(() =>
            {
                if (!IsConnected || Failing() || amount > balance)
                {
                    if (OnSpendCurrencyResponseFailure != null) OnSpendCurrencyResponseFailure("spend failed");
                    return;
                }
                balance -= amount;
                if (OnSpendCurrencyResponse != null) OnSpendCurrencyResponse(CURRENCY_NAME, balance);
            });
        }

        private static bool Failing()
        {
            return AdUnit.Fails || Application.internetReachability == NetworkReachability.NotReachable;
        }
    }

    public class TJPlacement
    {
        public static event Action<TJPlacement, string> OnRequestFailure;
        public static event Action<TJPlacement> OnContentShow;
        public static event Action<TJPlacement> OnContentDismiss;
        /// <summary>
        /// OnVideoStart, OnVideoError and OnVideoComplete are never raised in this stub, unlike
        /// Tapjoy, which raises them while a placement's video plays.
        /// </summary>
        public static event Action<TJPlacement> OnVideoStart;
        public static event Action<TJPlacement, string> OnVideoError;
        public static event Action<TJPlacement> OnVideoComplete;

        private readonly AdUnit content = new AdUnit();

        static TJPlacement()
        {
            Engine.OnReset(() =>
            {
                OnRequestFailure = null;
                OnContentShow = null;
                OnContentDismiss = null;
                OnVideoStart = null;
                OnVideoError = null;
                OnVideoComplete = null;
            });
        }

        private TJPlacement()
        {
            content.LoadFailed += error =>
            {
                if (OnRequestFailure != null) OnRequestFailure(this, error);
            };
            content.Displayed += () =>
            {
                if (OnContentShow != null) OnContentShow(this);
            };
            content.Closed += click =>
            {
                if (OnContentDismiss != null) OnContentDismiss(this);
            };
        }

        /// <summary>
        /// eventName is ignored in this stub, while Tapjoy requests the content set up for that
        /// placement name.
        /// </summary>
        public static TJPlacement CreatePlacement(string eventName)
        {
            return new TJPlacement();
        }

        public void RequestContent()
        {
            content.Load();
        }

        public void ShowContent()
        {
            content.Show();
        }

        public bool IsContentReady()
        {
            return content.IsLoaded;
        }
    }
}
