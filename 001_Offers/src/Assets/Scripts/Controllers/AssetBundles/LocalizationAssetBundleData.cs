/*
 * Localization bundle entry whose inherited Path is a format string that SetLanguage fills with a
 * language; GetBundlePath throws until that has produced a non-empty path.
 */
using System;

namespace Assets.Scripts.Controllers.AssetBundles
{
	[Serializable]
	public class LocalizationAssetBundleData : AssetBundleData
	{
		private string localizedAssetPath;

		public string Languages { get; set; }

		public string CurrentLanguage { get; private set; }

		public void SetLanguage(string language)
		{
			CurrentLanguage = language;
			// Path "loc/{0}" with language "de" gives "loc/de".
			localizedAssetPath = string.Format(Path, language);
		}

		public override string GetBundlePath()
		{
			if (string.IsNullOrEmpty(localizedAssetPath))
			{
				throw new InvalidOperationException("Current language is not set to localization asset bundle");
			}

			return localizedAssetPath;
		}

		public bool IsSupportLanguage(string language)
		{
			// A substring test on the Languages string, not a list lookup.
			return Languages.Contains(language);
		}
	}
}
