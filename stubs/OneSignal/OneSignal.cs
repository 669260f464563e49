// Stand-in for the OneSignal push notifications SDK: init keeps the handlers, registering and tags are kept as
// state, IdsAvailable calls back with the player id made for this install (kept in the data folder); the host or a
// test delivers a notification that the user opens with OpenNotification. Nothing goes to a push service.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class OneSignal
{
    static NotificationReceived notificationReceived;
    static NotificationOpened notificationOpened;

    public static string AppId { get; private set; }
    public static bool Registered { get; private set; }
    public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();

    static OneSignal()
    {
        Engine.OnReset(() =>
        {
            notificationReceived = null;
            notificationOpened = null;
            AppId = null;
            Registered = false;
            Tags.Clear();
        });
    }

    public delegate void NotificationReceived(OSNotification notification);
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public static UnityBuilder StartInit(string appID)
    {
        return new UnityBuilder { appId = appID };
    }

    public static void RegisterForPushNotifications()
    {
        Registered = true;
    }

    public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate)
    {
        var file = Path.Combine(Application.persistentDataPath, "onesignal_player_id");
        if (!File.Exists(file))
        {
            File.WriteAllText(file, Guid.NewGuid().ToString());
        }
        var playerId = File.ReadAllText(file);
        inIdsAvailableDelegate(playerId, "push-token-" + playerId);
    }

    public static void SendTag(string tagName, string tagValue)
    {
        Tags[tagName] = tagValue;
    }

    // A notification that carries this additional data is received, then the user opens it.
    public static void OpenNotification(Dictionary<string, object> additionalData)
    {
        var notification = new OSNotification { payload = new OSNotificationPayload { additionalData = additionalData } };
        if (notificationReceived != null)
        {
            notificationReceived(notification);
        }
        if (notificationOpened != null)
        {
            notificationOpened(new OSNotificationOpenedResult { notification = notification });
        }
    }

    public class UnityBuilder
    {
        internal string appId;
        NotificationReceived received;
        NotificationOpened opened;

        public UnityBuilder HandleNotificationReceived(NotificationReceived inNotificationReceivedDelegate)
        {
            received = inNotificationReceivedDelegate;
            return this;
        }

        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
        {
            opened = inNotificationOpenedDelegate;
            return this;
        }

        public void EndInit()
        {
            AppId = appId;
            notificationReceived = received;
            notificationOpened = opened;
        }
    }
}

public class OSNotification
{
    public OSNotificationPayload payload;
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
}

public class OSNotificationPayload
{
    public Dictionary<string, object> additionalData;
}
