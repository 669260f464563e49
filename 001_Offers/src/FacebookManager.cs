using System;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Manages behaviour of facebook features in the game.
/// </summary>
public class FacebookManager : BaseGenericSingleton<FacebookManager>
{
	/// <summary>
	/// The support of facebook in the game.
	/// </summary>
	public bool supportFacebook;

	private ConnectAction connectAction;

	private FacebookWrapper facebook;
	
	private float lastShareWinTime;

	private FacebookTagSettings settings;

	public event Action<bool> LoginFinished;

	public event Action<bool> ShareFinished;

	public bool CanShareWin
	{
		get
		{
			if (supportFacebook && Settings != null)
			{
				var minBigWinShareIntervalSeconds = Settings.MinBigWinShareIntervalMinutes * 60;
				if (lastShareWinTime < 1 || (Time.time - lastShareWinTime > minBigWinShareIntervalSeconds))
				{
					return true;
				}
			}
			return false;
		}
	}

	public bool Connected
	{
		get { return facebook.IsAuntificated; }
	}
	
	public FacebookTagSettings Settings
	{
		get
		{
			if (settings == null)
			{
#if UNITY_ANDROID
				string targetPlatform = "android";
#elif UNITY_HTC
				string targetPlatform = "htc";
#elif UNITY_WINPHONE
				string targetPlatform = "winphone";
#else
				string targetPlatform = "ios";
#endif
				var resourcesManager = ResourcesManager.Instance;
				if(resourcesManager != null && resourcesManager.IsTagConfigReady)
				{
					var key = string.Format("facebook_{0}_{1}", Configuration.Instance.bundleIdentifier, targetPlatform);
					if (!resourcesManager.TryGetObjectByTag(key, out settings))
					{
						settings = resourcesManager.GetObjectByTag<FacebookTagSettings>(string.Format("facebook_{0}", targetPlatform));
					}
				}
			}

			return settings;
		}
	}

	protected void Start()
	{
		if (supportFacebook)
		{
			if (facebook.IsInitialized)
			{
				ActivateApp();
			}
			else
			{
				facebook.Initialized += ActivateApp;
			}
		}
	}

	/// <summary>
	/// Connects facebook.
	/// </summary>
	/// <param name="location">Connect location.</param>
	/// <param name="connectPrize">Connect prize.</param>
	public void Connect(string location, long connectPrize)
	{
		if (supportFacebook)
		{
			if (connectAction != null)
			{
				connectAction.BreakConnections();
			}

			connectAction = new ConnectAction(facebook, location);
			var fBFunction = new FunctionalityAction(() =>
			{
				ProcessConnect(connectAction);
			});

			new LinearMultyAction(new ExecutingAction[] { connectAction, fBFunction }).Execute();
		}
	}

	/// <summary>
	/// Shares the level.
	/// </summary>
	public void ShareLevel()
	{
		InvokeFacebookFunction(() =>
		                       {
			if (Settings != null && facebook.IsAuntificated)
			{
				var title = GetString(Settings.ShareLevelTitle);
				var descroption = GetString(Settings.ShareLevelDescription);
				facebook.Share(Settings.ShareLevelUrl, title, descroption, Settings.ShareLevelPhotoUrl);
			}
			else
			{
				OnShareFinished(false);
			}
		}, "ShareLevel");
	}
	
	/// <summary>
	/// Shares the win.
	/// </summary>
	/// <param name="winSize">Win size.</param>
	/// <param name="coins">Coins.</param>
	public void ShareWin(Offers.WinSize winSize, long coins)
	{
		lastShareWinTime = Time.time;
		
		InvokeFacebookFunction(() =>
		{
			if (Settings != null && facebook.IsAuntificated)
			{
				var title = GetString(GetShareTitle(winSize), coins);
				var descroption = GetString(GetShareDescription(winSize), coins);
				facebook.Share(GetShareUrl(winSize), title, descroption, GetSharePhotoUrl(winSize));
			}
			else
			{
				OnShareFinished(false);
			}
		}, "ShareWin");
	}

	private void ActivateApp()
	{
		var packageName = SlibBridge.GetPackageName();
		var key = "FacebookActivateApp" + packageName;
		if (PersistenceManager.GetInt(key) == 0)
		{
			facebook.ActivateApp();
			PersistenceManager.SetInt(key, 1);
			PersistenceManager.Save();
		}
	}

	private void Facebook_ShareFailed(string error)
	{
		Logger.LogFormat("Facebook_ShareFailed {0}", "FACEBOOK", error);
		Analytic.SendEvent(string.Format("facebook_share_failed_{0}", error));
		OnShareFinished(false);
	}

	private void Facebook_ShareSucceed()
	{
		Logger.Log("Facebook_ShareSucceed", "FACEBOOK");
		OnShareFinished(true);
	}

	protected virtual void OnShareFinished(bool obj)
	{
		var handler = ShareFinished;
		if (handler != null) handler(obj);
	}

	protected override void UniqueAwake()
	{
		base.UniqueAwake();

		if (!string.IsNullOrEmpty(Facebook.Unity.Settings.FacebookSettings.AppId))
		{
			supportFacebook = true;
			facebook = new FacebookWrapper();
			facebook.ShareSucceed += Facebook_ShareSucceed;
			facebook.ShareFailed += Facebook_ShareFailed;
		}
	}

	private string GetShareDescription(Offers.WinSize winSize)
	{
		switch (winSize)
		{
			case Offers.WinSize.BigWin:
				return Settings.ShareBigWinDescription;
			case Offers.WinSize.MegaWin:
				return Settings.ShareMegaWinDescription;
			case Offers.WinSize.UltraWin:
				return Settings.ShareUltraWinDescription;
			default:
				throw new ArgumentOutOfRangeException("winSize", winSize, null);
		}
	}

	private string GetSharePhotoUrl(Offers.WinSize winSize)
	{
		switch (winSize)
		{
			case Offers.WinSize.BigWin:
				return Settings.ShareBigWinPhotoUrl;
			case Offers.WinSize.MegaWin:
				return Settings.ShareMegaWinPhotoUrl;
			case Offers.WinSize.UltraWin:
				return Settings.ShareUltraWinPhotoUrl;
				default:
				throw new ArgumentOutOfRangeException("winSize", winSize, null);
		}
	}

	private string GetShareTitle(Offers.WinSize winSize)
	{
		switch (winSize)
		{
			case Offers.WinSize.BigWin:
				return Settings.ShareBigWinTitle;
			case Offers.WinSize.MegaWin:
				return Settings.ShareMegaWinTitle;
			case Offers.WinSize.UltraWin:
				return Settings.ShareUltraWinTitle;
			default:
				throw new ArgumentOutOfRangeException("winSize", winSize, null);
		}
	}

	private string GetShareUrl(Offers.WinSize winSize)
	{
		switch (winSize)
		{
			case Offers.WinSize.BigWin:
				return Settings.ShareBigWinUrl;
			case Offers.WinSize.MegaWin:
				return Settings.ShareMegaWinUrl;
			case Offers.WinSize.UltraWin:
				return Settings.ShareUltraWinUrl;
			default:
				throw new ArgumentOutOfRangeException("winSize", winSize, null);
		}
	}

	private string GetString(string value)
	{
		var str = value.Replace("{level}", GameLogicAdapter.CurrentLevel.ToString());
		str = str.Replace("{app.name}", Configuration.Instance.applicationNameForDialogs);

		return str;
	}

	private string GetString(string value, long coins)
	{
		var str = GetString(value);
		str = str.Replace("{coins}", coins.ToString());
		return str;
	}

	private Uri GetUri(string value)
	{
		return new Uri(value);
	}

	private void InvokeFacebookFunction(Action function, string location)
	{
		if (connectAction != null)
		{
			connectAction.BreakConnections();
		}

		connectAction = new ConnectAction(facebook, location);
		var fBFunction = new FunctionalityAction(function);

		new LinearMultyAction(new ExecutingAction[] { connectAction, fBFunction }).Execute();
	}

	private void OnLoginFinished(bool obj)
	{
		var handler = LoginFinished;
		if (handler != null)
		{
			handler(obj);
		}
	}

	private void ProcessConnect(ConnectAction action)
	{
		action.BreakConnections();
		OnLoginFinished(action.Success);
	}
}
