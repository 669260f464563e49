/*
 * Holds one game entry from the server (id, name, icon URL and splash URL) and downloads the icon
 * and splash textures through coroutines on a host MonoBehaviour. Load starts LoadIconAndSplash,
 * which runs LoadIcon and then LoadSplash in turn. It keeps the running step in loadStep, so
 * Dispose can stop both the outer and the inner coroutine and dispose the WWW requests. Each step
 * skips work if its texture is already set. It falls back to the given default, with an analytics
 * event, when the URL is empty or the download reports an error.
 */
using System;
using System.Collections;

using UnityEngine;

/// <summary>
/// Represents game information inside sync configuration
/// </summary>
public class SyncGameInfo : IDisposable
{
	/// <summary>
	/// The identifier of the game received from server
	/// </summary>
	public string id;
	
	/// <summary>
	/// URL of the game icon to synchronize with server.
	/// </summary>
	public string icon;
	
	/// <summary>
	/// Name of the game received from server.
	/// </summary>
	public string name;
	
	/// <summary>
	/// URL of the game splash screen to synchronize with server.
	/// </summary>
	public string splash;

    /// <summary>
    /// Set by LoadSplash, either from the download or from the default splash.
    /// </summary>
    public Texture2D splashTexture;

	public Texture2D texture;

	private WWW iconWWW;

	private IEnumerator loadCoroutine;

	private IEnumerator loadStep;

	private WWW splashWWW;

	private MonoBehaviour contextBehaviour;

	/// <summary>
	/// Called before Load, it does nothing, because both coroutine fields and both requests are
	/// still null.
	/// </summary>
	public void Dispose()
	{
		if (loadCoroutine != null)
		{
			contextBehaviour.StopCoroutine(loadCoroutine);
		}
		if (loadStep != null)
		{
			contextBehaviour.StopCoroutine(loadStep);
		}
		if (iconWWW != null)
		{
			iconWWW.Dispose();
		}
		if (splashWWW != null)
		{
			splashWWW.Dispose();
		}
	}

	public void Load(MonoBehaviour behaviour, Texture2D defaultTexture, Texture2D defaultSplash)
	{
		contextBehaviour = behaviour;
		// The enumerator is kept so Dispose can stop it. The coroutine stops if the host
		// MonoBehaviour's GameObject is deactivated or destroyed.
		loadCoroutine = LoadIconAndSplash(defaultTexture, defaultSplash);
		contextBehaviour.StartCoroutine(loadCoroutine);
	}

	private IEnumerator LoadIcon(Texture2D defaultTexture)
	{
		// A texture that is already set, for example by an earlier Load, is kept, and no request
		// is made.
		if (texture == null)
		{
			if (!string.IsNullOrEmpty(icon))
			{
				iconWWW = new WWW(icon);
				// Yielding the WWW suspends this coroutine until the download completes or fails.
				yield return iconWWW;

				if (iconWWW.error == null)
				{
					texture = iconWWW.texture;
				}
				else
				{
					texture = defaultTexture;
                    Analytic.SendEvent("Failed to load icon", 116L);
				}
			}
			else
			{
				texture = defaultTexture;
                Analytic.SendEvent("Icon is null or empty", 115L);
			}
		}

		Logger.Log("Icon preload has been finished", "ADVERTIZER");
	}

	private IEnumerator LoadSplash(Texture2D defaultSplash)
	{
		if (splashTexture == null)
		{
			if (!string.IsNullOrEmpty(splash))
			{
				splashWWW = new WWW(splash);
				yield return splashWWW;

				if (splashWWW.error == null)
				{
					splashTexture = splashWWW.texture;
				}
				else
				{
					splashTexture = defaultSplash;
					Logger.Log("Set default splash", "ADVERTIZER");
                    Analytic.SendEvent("Failed to load splash", 121L);
				}
			}
			else
			{
				// An empty splash URL sends the same event as a failed download, while the icon
				// path sends different events for these two cases.
				splashTexture = defaultSplash;
                Logger.Log("Set default splash", "ADVERTIZER");
                Analytic.SendEvent("Failed to load splash", 121L);
			}
		}

		Logger.Log("Splash preload has been finished", "ADVERTIZER");
	}

	private IEnumerator LoadIconAndSplash(Texture2D defaultTexture, Texture2D defaultSplash)
	{
		loadStep = LoadIcon(defaultTexture);
		// Waiting on the nested coroutine makes the splash start only after the icon step ends.
		// loadStep is reassigned so Dispose stops whichever step is running.
		yield return contextBehaviour.StartCoroutine(loadStep);
		loadStep = LoadSplash(defaultSplash);
		yield return contextBehaviour.StartCoroutine(loadStep);

		Logger.Log("Preload finished", "ADVERTIZER");
	}
}
