/*
 * Test screen for one ad network, chosen by the serialized type. Start builds the matching
 * provider and initializes it, showing any exception message in the state label. It then wires
 * each assigned button to one provider query or show call and writes the type name into the type
 * label. Update copies the provider's state message into the state label only when that message
 * changes.
 */
using System;
using UnityEngine;

namespace Offers
{
	public class AdProviderView : MonoBehaviour
	{
		/// <summary>
		/// Type of ad provider
		/// </summary>
		public enum ProviderType
		{
			Applovin,
			ChartBoost,
			Vungle,
			TapJoy,
			UnityAds,
			Appnext
		}

		[SerializeField]
		protected ProviderType type;

		[SerializeField]
		protected UILabel typeLabel;
		
		[SerializeField]
		protected UILabel stateLabel;

		[SerializeField]
		protected UIButton canShowInterstitialButton;
		
		[SerializeField]
		protected UIButton canShowRewardedVideoButton;
		
		[SerializeField]
		protected UIButton showInterstitialButton;
		
		[SerializeField]
		protected UIButton showRewardedVideoButton;
		
		[SerializeField]
		protected UIButton canShowOfferWallButton;
		
		[SerializeField]
		protected UIButton showShowOfferWallButton;

		/// <summary>
		/// Null only if type holds a value outside the six enum members, and in that case Start and
		/// Update would throw.
		/// </summary>
		private IAdProvider provider;
		private string lastMessage;

		#region Unity Events

		protected void Start()
		{
			lastMessage = null;
			
			// If Initialize throws, the exception is caught, and the buttons are still wired and
			// Update still polls the provider.
			provider = CreateProvider();
			
			try
			{
				provider.Initialize();
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
				stateLabel.text = ex.Message;
			}

			// button events
			if (canShowInterstitialButton != null)
			{
				// EventDelegate.Set replaces any handlers already on the button's onClick list.
				// Buttons left unassigned in the inspector are skipped, and the return values of
				// the CanShow calls are discarded.
				EventDelegate.Set(canShowInterstitialButton.onClick, () =>
				{
					provider.CanShowInterstitial();
				});
			}
			if (canShowRewardedVideoButton != null)
			{
				EventDelegate.Set(canShowRewardedVideoButton.onClick, () =>
				{
					provider.CanShowRewardedVideo();
				});
			}
			if (showInterstitialButton != null)
			{
				EventDelegate.Set(showInterstitialButton.onClick, () =>
				{
					provider.ShowInterstitial();
				});
			}
			if (showRewardedVideoButton != null)
			{
				EventDelegate.Set(showRewardedVideoButton.onClick, () =>
				{
					provider.ShowRewardedVideo();
				});
			}
			if (canShowOfferWallButton != null)
			{
				EventDelegate.Set(canShowOfferWallButton.onClick, () =>
				{
					provider.CanShowOfferWall();
				});
			}
			if (showShowOfferWallButton != null)
			{
				EventDelegate.Set(showShowOfferWallButton.onClick, () =>
				{
					provider.ShowOfferWall();
				});
			}

			typeLabel.text = type.ToString();
		}

		protected void Update()
		{
			// String comparison by value, so the label is rewritten only on a real change, not
			// every frame.
			if (provider.StateMassage != lastMessage)
			{
				lastMessage = provider.StateMassage;
				stateLabel.text = lastMessage;
			}
		}
		#endregion

		#region methods
		private IAdProvider CreateProvider()
		{
			switch (type)
			{
				case ProviderType.Vungle:
					return new VungleManager();

				// A listener of its own, so the SDK's messages reach this screen.
				case ProviderType.Applovin:
					return new ApplovinManager("ApplovinViewListener");

				case ProviderType.ChartBoost:
					return new ChartboostManager();

				case ProviderType.TapJoy:
					// The TapJoy and Appnext managers receive this MonoBehaviour, unlike the other
					// providers.
					return new TapJoyManager(this);

				case ProviderType.UnityAds:
					return new UnityAdsManager();
				case ProviderType.Appnext:
					return new AppNextManager(this);
			}
			// Reached only for enum values outside the six cases above.
			return null;
		}
		#endregion
	}
}
