/*
 * Plain data holder for Facebook share settings: a URL, title, description and photo URL for level
 * shares and for each of three win sizes, plus a minimum share interval and a string dictionary.
 */
using System.Collections.Generic;

public class FacebookTagSettings
{
	public Dictionary<string, string> VictoryParams;

	/// <summary>
	/// In minutes; FacebookManager.CanShareWin multiplies it by 60 to compare with Time.time in
	/// seconds.
	/// </summary>
	public float MinBigWinShareIntervalMinutes;

	public string ShareBigWinDescription;

	public string ShareBigWinPhotoUrl;

	public string ShareBigWinTitle;

	public string ShareBigWinUrl;

	public string ShareLevelDescription;

	public string ShareLevelPhotoUrl;

	public string ShareLevelTitle;

	public string ShareLevelUrl;

	public string ShareMegaWinDescription;

	public string ShareMegaWinPhotoUrl;

	public string ShareMegaWinTitle;

	public string ShareMegaWinUrl;

	public string ShareUltraWinDescription;

	public string ShareUltraWinPhotoUrl;

	public string ShareUltraWinTitle;

	public string ShareUltraWinUrl;
}
