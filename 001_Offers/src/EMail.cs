using System;
using UnityEngine;

public static class EMail
{
    /// <summary>
    /// Opens the mail app with a message to support: the short statistic in the subject, the full one in the body.
    /// </summary>
    public static void SendFix(string userStatistic, string smallUserStatistic)
    {
        var configuration = Configuration.Instance;
        var subject = string.Format("{0} {1}", configuration.applicationNameForDialogs, smallUserStatistic);
        Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}", configuration.supportEmail,
            Uri.EscapeDataString(subject), Uri.EscapeDataString(userStatistic)));
    }
}
