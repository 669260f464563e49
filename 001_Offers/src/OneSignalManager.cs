/*
 * Starts OneSignal push notifications for an app id and turns opened-notification payloads into
 * game actions. Start registers the handlers, requests push registration and tags the device id
 * and app version. When ids arrive, the user id is tagged and kept in the static UserId. An opened
 * notification's additional data may carry AddLevel, SetLevel, AddCoins and SetCoins entries,
 * which are passed to GameLogicAdapter in that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OneSignalManager
{
    readonly string appId;

    public OneSignalManager(string appId)
    {
        this.appId = appId;
    }

    /// <summary>
    /// Null until the ids callback has run.
    /// </summary>
    public static string UserId { get; private set; }

    public void Start()
    {
        OneSignal.StartInit(appId)
            .HandleNotificationOpened(OneSignal_NotificationOpened)
            .HandleNotificationReceived(OneSignal_NotificationReceived)
            .EndInit();

        OneSignal.RegisterForPushNotifications();
        OneSignal.IdsAvailable(OneSignal_IdsAvailable);

        OneSignal.SendTag("DeviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier);
        OneSignal.SendTag("ApplicationVersion", Configuration.Instance.applicationVersion);
    }

    private void AddCoins(Dictionary<string, object> data)
    {
        object text;

        if (data.TryGetValue("AddCoins", out text))
        {
            // The value must be a string that parses as an int; "500" adds 500 coins. A non-string
            // or non-numeric value throws, and the opened handler catches and logs it.
            int coins = int.Parse((string)text);
            GameLogicAdapter.AddCoins(coins);
        }
    }

    private void AddLevel(Dictionary<string, object> data)
    {
        object text;

        if (data.TryGetValue("AddLevel", out text))
        {
            int level = int.Parse((string)text);
            GameLogicAdapter.AddLevel(level);
        }
    }

    private void ApplyAdditionalData(Dictionary<string, object> data)
    {
        // Applied in a fixed order; if one step throws, the steps after it are skipped.
        AddLevel(data);
        SetLevel(data);
        AddCoins(data);
        SetCoins(data);
    }

    private void OneSignal_IdsAvailable(string userId, string pushToken)
    {
        Logger.Log("OneSignal_IdsAvailable userId: " + userId);
        OneSignal.SendTag("UserId", userId);
        UserId = userId;
    }

    private void OneSignal_NotificationOpened(OSNotificationOpenedResult result)
    {
        try
        {
            // If additionalData is null, the first TryGetValue throws and the catch below logs it.
            Dictionary<string, object> data = result.notification.payload.additionalData;
            ApplyAdditionalData(data);
        }
        catch (Exception exc)
        {
            Logger.LogErrorFormat("Failed to read oneSignal's Notification message:{0}", "UNGROUPED", exc.Message);
        }
    }

    private void OneSignal_NotificationReceived(OSNotification notification)
    {
        Logger.Log("OneSignal_NotificationReceived");
    }

    private void SetCoins(Dictionary<string, object> data)
    {
        object text;
        if (data.TryGetValue("SetCoins", out text))
        {
            int coins = int.Parse((string)text);
            GameLogicAdapter.SetCoins(coins);
        }
    }

    private void SetLevel(Dictionary<string, object> data)
    {
        object text;
        if (data.TryGetValue("SetLevel", out text))
        {
            int level = int.Parse((string)text);
            GameLogicAdapter.SetLevel(level);
        }
    }
}
