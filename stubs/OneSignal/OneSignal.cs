// Stand-in for the OneSignal push notifications SDK: init keeps the handlers, registering and tags are kept as
// state, IdsAvailable calls back with an id generated for this device; the host or a test delivers an opened
// notification with OpenNotification. Nothing goes to a push service.
using System;
using System.Collections.Generic;
using UnityEngine;

public class OneSignal
{
    static NotificationOpened notificationOpened;
    static string playerId;

    public static string AppId { get; private set; }
    public static bool Registered { get; private set; }
    public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();

    static OneSignal()
    {
        Engine.OnReset(() =>
        {
            notificationOpened = null;
            playerId = null;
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
        if (playerId == null)
        {
            playerId = Guid.NewGuid().ToString();
        }
        inIdsAvailableDelegate(playerId, "push-token-" + playerId);
    }

    public static void SendTag(string tagName, string tagValue)
    {
        Tags[tagName] = tagValue;
    }

    // The user opened a notification that carries this additional data.
    public static void OpenNotification(Dictionary<string, object> additionalData)
    {
        if (notificationOpened != null)
        {
            var payload = new OSNotificationPayload { additionalData = additionalData };
            notificationOpened(new OSNotificationOpenedResult { notification = new OSNotification { payload = payload } });
        }
    }

    public class UnityBuilder
    {
        internal string appId;
        NotificationOpened opened;

        public UnityBuilder HandleNotificationReceived(NotificationReceived inNotificationReceivedDelegate)
        {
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
