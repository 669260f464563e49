// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class OneSignal
{
    public static OneSignal.UnityBuilder StartInit(string appID) { throw new System.NotImplementedException(); }
    public static void RegisterForPushNotifications() { }
    public static void IdsAvailable(OneSignal.IdsAvailableCallback inIdsAvailableDelegate) { }
    public static void SendTag(string tagName, string tagValue) { }
    public delegate void NotificationReceived(OSNotification notification);
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void IdsAvailableCallback(string playerID, string pushToken);
    public class UnityBuilder
    {
        public OneSignal.UnityBuilder HandleNotificationReceived(OneSignal.NotificationReceived inNotificationReceivedDelegate) { throw new System.NotImplementedException(); }
        public OneSignal.UnityBuilder HandleNotificationOpened(OneSignal.NotificationOpened inNotificationOpenedDelegate) { throw new System.NotImplementedException(); }
        public void EndInit() { }
    }
}
