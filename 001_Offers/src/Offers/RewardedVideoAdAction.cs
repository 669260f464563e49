/*
 * Offers a rewarded video through a popup button. At construction it works out the reward from the
 * context and writes it into the label. When a video shown from the button closes, it adds the
 * coins and raises Processed as a success. Without a provider the button is just disabled.
 */
namespace Offers
{
	public class RewardedVideoAdAction : AdAction
	{
		private readonly long coinsContext;

		private int reward;
		private int rewardForEvent;

		public RewardedVideoAdAction(ActionData data, UIElement[] elements, IAdProvider provider, long coinsContext) : base(data, elements, provider)
		{
			this.coinsContext = coinsContext;

			if (provider != null) {
				InitializeReward();
				InitializeButton(Constants.ContextKeys.BUTTON_ID, ShowVideo);
				InitializeLabelText(reward);
			} else {
				UIButton button = GetUIElementFromContext<UIButton>(Constants.ContextKeys.BUTTON_ID);

				if (button != null) {
					button.isEnabled = false;
				}
			}
		}

		public override void Dispose()
		{
			base.Dispose();

			if (provider != null) {
				provider.CloseAd -= Provider_CloseRewardedVideo;
			}
		}

		private void Provider_CloseRewardedVideo(object sender, AdClosedEventArgs e)
		{
        	AddCoins(reward);

			// The event reports rewardForEvent, which includes coinsContext in the multiplier
			// case, while only reward is added to the coins.
			OnProcessed(new OfferActionEventArgs(rewardForEvent, OfferUserAction.SelectedHitZone, OfferConverted.YES));
		}

		private void InitializeLabelText(int rewardValue)
		{
			object result;

			if (data.context.TryGetValue(Constants.ContextKeys.LABEL_TEXT, out result)) {
				string text = (string)result;

				InitializeLabel(Constants.ContextKeys.LABEL_ID, string.Format(text, rewardValue));
			}
		}

		private void InitializeReward()
		{
			object result;

			// REWARD takes precedence over MULTIPLIER. Example: a REWARD of 2.5 with a
			// PrizeMultiplayer of 1000 gives 2500 for both fields. A MULTIPLIER of 2 with a
			// coinsContext of 300 gives a reward of 600 and a rewardForEvent of 900. With neither
			// key, both stay 0.
			if (data.context.TryGetValue(Constants.ContextKeys.REWARD, out result)) {
				double valDbl = double.Parse(result.ToString());
				reward = (int)(valDbl * GameLogicAdapter.PrizeMultiplayer);
				rewardForEvent = reward;
			} else if (data.context.TryGetValue(Constants.ContextKeys.MULTIPLIER, out result)) {
				double multiplier = double.Parse(result.ToString());
				reward = (int)(coinsContext * multiplier);
				rewardForEvent = reward + (int)coinsContext;
			}
		}

		private void ShowVideo()
		{
			// Subscribed when the video is shown, so only the close of a video shown here pays the
			// reward, once per show.
			provider.CloseAd -= Provider_CloseRewardedVideo;
			provider.CloseAd += Provider_CloseRewardedVideo;
        	provider.ShowRewardedVideo();
        }
	}
}
