/*
 * Wraps the Facebook Unity SDK and turns its callbacks into C# events. The constructor starts
 * FB.Init, and the init callback sets IsInitialized, raises Initialized and marks the user
 * authenticated if a session already exists. Login asks for the publish_actions permission and
 * reports through LoginSucceed or LoginFailed. Share first posts a games.victory object, then
 * posts a games.celebrate action that references the new object's id, and reports through
 * ShareSucceed or ShareFailed. GetUserName reads the user's first name and reports through
 * GetUserSucceed or GetUserFailed.
 */
using System;
using System.Collections.Generic;

using Facebook.Unity;

/// <summary>
/// Control wrapper of Facebook
/// </summary>
public class FacebookWrapper
{
	public FacebookWrapper()
	{
		// Initialization finishes later in SpFacebook_OnInit, so callers must check IsInitialized
		// or subscribe to Initialized before relying on the SDK, as FacebookManager.Start does.
		FB.Init(SpFacebook_OnInit);
	}

	public event Action<string> GetUserFailed;

	public event Action<string> GetUserSucceed;

	public event Action Initialized;

	public event Action<string> LoginFailed;

	public event Action LoginSucceed;

	public event Action<string> ShareFailed;

	public event Action ShareSucceed;

	/// <summary>
	/// Set true by a successful login or by init finding an existing session; nothing in this class
	/// sets it back to false.
	/// </summary>
	public bool IsAuntificated { get; private set; }

	public bool IsInitialized { get; private set; }

	/// <summary>
	/// Record statistic about app activation. 
	/// </summary>
	public void ActivateApp()
	{
		FB.ActivateApp();
	}

	/// <summary>
	/// Get detail information about user
	/// </summary>
	public void GetUserName()
	{
		FB.API("/me?fields=first_name", HttpMethod.GET, Fb_GetUserName);
	}
	
	/// <summary>
	/// Process user authorization. Opens the Facebook window.
	/// </summary>
	public void Login()
	{
		// Quit-on-pause stays off for the whole login flow and is turned back on at the start of
		// Fb_Login, whatever the result.
		ApplicationManager.CanQuitOnPause = false;

		var publishPermissions = new List<string>();
		publishPermissions.Add("publish_actions");

		FB.LogInWithPublishPermissions(publishPermissions, Fb_Login);
	}

	/// <summary>
	/// Share link action in facebook
	/// </summary>
	/// <param name="contentUrl">Content url.</param>
	/// <param name="contentTitle">Content title.</param>
	/// <param name="contentDescription">Content description.</param>
	/// <param name="photoUrl">Photo URL.</param>
	public void Share(string contentUrl, string contentTitle, string contentDescription, string photoUrl)
	{
		var og = new Dictionary<string, string>();
		og["app_id"] = Facebook.Unity.Settings.FacebookSettings.AppId;
		og["type"] = "games.victory";
		og["url"] = contentUrl;
		og["title"] = contentTitle;
		og["image"] = photoUrl;
		og["description"] = contentDescription;
		JSONDataSerializer serializer = new JSONDataSerializer();
		string ogJson = serializer.Serialize(og);
		var form = new Dictionary<string, string>();
		form["object"] = ogJson;
		// Step one of the share. An error or a cancel raises ShareFailed with the error string,
		// which may be empty when cancelled; otherwise the returned id feeds the second call. Any
		// exception, such as a missing "id" key, is also reported as ShareFailed with its message.
		FB.API("/me/objects/games.victory", HttpMethod.POST, delegate(IGraphResult victoryResult)
		{
			try
			{
				if (!string.IsNullOrEmpty(victoryResult.Error) || victoryResult.Cancelled)
				{
					OnShareFailed(victoryResult.Error);
				}
				else
				{
					var data = new Dictionary<string, string>();
					// Marks the celebrate action as explicitly shared by the user; its result goes
					// to Fb_ShareLink.
					data["fb:explicitly_shared"] = "true";
					data["victory"] = victoryResult.ResultDictionary["id"].ToString();
					
					FB.API("/me/games.celebrate", HttpMethod.POST, Fb_ShareLink, data);
				}
			}
			catch (Exception ex)
			{
				OnShareFailed(ex.Message);
			}
		}, form);
	}

	protected virtual void OnGetUserFailed(string obj)
	{
		var handler = GetUserFailed;
		if (handler != null)
		{
			handler(obj);
		}
	}

	protected virtual void OnGetUserSucceed(string obj)
	{
		var handler = GetUserSucceed;
		if (handler != null)
		{
			handler(obj);
		}
	}

	protected virtual void OnShareFailed(string obj)
	{
		var handler = ShareFailed;
		if (handler != null)
		{
			handler(obj);
		}
	}

	protected virtual void OnShareSucceed()
	{
		var handler = ShareSucceed;
		if (handler != null)
		{
			handler();
		}
	}

	private void Fb_GetUserName(IGraphResult result)
	{
		string res;
		try
		{
			// Checked in order: an error, then a missing session, then the first_name field. Any
			// exception, including a missing key, becomes the failure text.
			if (result.Error != null)
			{
				res = "Error Response:\n" + result.Error;
			}
			else if (!FB.IsLoggedIn)
			{
				res = "Login cancelled by Player";
			}
			else
			{
				var data = result.ResultDictionary;
				string name = data["first_name"].ToString();
				
				OnGetUserSucceed(name);
				
				return;
			}
		}
		catch (Exception e)
		{
			res = e.Message;
		}

		OnGetUserFailed(res);
	}

	private void Fb_Login(ILoginResult result)
	{
		ApplicationManager.CanQuitOnPause = true;

		// Success is judged by FB.IsLoggedIn, not by the result object; a null result is reported
		// as "Null Response".
		if (FB.IsLoggedIn)
		{
			IsAuntificated = true;
			OnLoginSucceed();
		}
		else
		{
			var error = result != null ? result.Error : "Null Response";
			OnLoginFailed(error);
		}
	}

	private void Fb_ShareLink(IGraphResult result)
	{
		if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
		{
			OnShareFailed(result.Error);
		}
		else
		{
			OnShareSucceed();
		}
		// The raw response is logged after either outcome.
		Logger.Log(result.RawResult, "FACEBOOK");
	}

	private void OnInitialized()
	{
		var handler = Initialized;
		if (handler != null)
		{
			handler();
		}
	}

	private void OnLoginFailed(string error)
	{
		var handler = LoginFailed;
		if (handler != null)
		{
			handler(error);
		}
	}

	private void OnLoginSucceed()
	{
		var handler = LoginSucceed;
		if (handler != null)
		{
			handler();
		}
	}

	private void SpFacebook_OnInit()
	{
		IsInitialized = true;
		OnInitialized();
		// Initialized has already been raised at this point, so its handlers still see
		// IsAuntificated as false even when a session exists.
		if (FB.IsLoggedIn)
		{
			IsAuntificated = true;
		}
	}
}
