// Stand-in for the Unity Ads SDK: Initialize loads each placement through AdUnit and the SDK loads it again after
// each show and when the network is back; OnReady / OnError tell how a load went, a shown ad raises OnFinish once
// it has played, with whether the ad was clicked.
using System;
using System.Collections.Generic;
using AdNetworks;
using UnityEngine;

public static class UnityAds
{
    public static event Action<string> OnReady;
    public static event Action<string, string> OnError;
    public static event Action<string, bool> OnFinish;

    private static readonly Dictionary<string, AdUnit> placements = new Dictionary<string, AdUnit>();

    static UnityAds()
    {
        Engine.OnReset(() =>
        {
            OnReady = null;
            OnError = null;
            OnFinish = null;
            placements.Clear();
        });
    }

    public static void Initialize(string gameId, params string[] placementIds)
    {
        foreach (var placementId in placementIds)
        {
            var id = placementId;
            var unit = new AdUnit { ReloadsWhenOnline = true };
            unit.Loaded += () =>
            {
                if (OnReady != null) OnReady(id);
            };
            unit.LoadFailed += error =>
            {
                if (OnError != null) OnError(id, error);
            };
            unit.Closed += click =>
            {
                if (OnFinish != null) OnFinish(id, click);
                unit.Load();
            };
            placements[id] = unit;
            unit.Load();
        }
    }

    public static bool IsReady(string placementId)
    {
        AdUnit unit;
        return placements.TryGetValue(placementId, out unit) && unit.IsLoaded;
    }

    public static void Show(string placementId)
    {
        AdUnit unit;
        if (placements.TryGetValue(placementId, out unit))
        {
            unit.Show();
        }
    }
}
