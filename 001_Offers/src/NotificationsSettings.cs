/// <summary>
/// Holds settings for two notification texts and an hour value, with a lazily built Default that
/// has one text in each array, the second containing "{0}" for the app name, and Notification2Hours
/// set to 3. Default returns the same shared instance on every call, so changes made to it are
/// visible to every later caller.
/// </summary>
public class NotificationsSettings
{
    static NotificationsSettings defaultSettings;
    public float Notification2Hours { get; set; }
    public string[] NotificationTexts1 { get; set; }
    public string[] NotificationTexts2 { get; set; }

    public static NotificationsSettings Default
    {
        get
        {
            if (defaultSettings == null) {
                defaultSettings = new NotificationsSettings() {
                    NotificationTexts1 = new string[] {
                        "Your Free Coins are Available.\n Claim them now!"
                    },
                    NotificationTexts2 = new string[] {
                        "{0} is still waiting for you.\n Do not miss a chance to get FREE coins!"
                    },
                    Notification2Hours = 3
                };
            }

            return defaultSettings;
        }
    }
}
