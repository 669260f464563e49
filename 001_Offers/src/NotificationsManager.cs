/*
 * Picks two notification texts from tagged settings, falls back to the built-in defaults when the
 * tag is missing, and replaces "{0}" with the application name.
 */
using GameLogic;
using System;
using UnityEngine;

public class NotificationsManager
{
    readonly ITagConfigProvider configProvider;

    public NotificationsManager(ITagConfigProvider configProvider)
    {
        this.configProvider = configProvider;
    }

    public void GetNotificationTexts(out string text1, out string text2)
    {
        NotificationsSettings settings;
        if (!configProvider.TryGetObjectByTag("NotificationsSettings", out settings))
        {
            settings = NotificationsSettings.Default;
        }

        text1 = GetText(settings.NotificationTexts1);
        text2 = GetText(settings.NotificationTexts2);
    }

    string GetText(string[] texts)
    {
        // One entry is chosen by MathUtility.SelectRandomValue, and every "{0}" in it becomes
        // applicationNameForDialogs.
        string text = MathUtility.SelectRandomValue(texts);
        text = text.Replace("{0}", Configuration.Instance.applicationNameForDialogs);

        return text;
    }
}
