/*
 * Pays coinsContext for sharing a win on Facebook. The constructor binds the popup button to
 * Share, which runs at most once, subscribes to ShareFinished and starts the share. The handler
 * unsubscribes, then either adds the coins and reports success or reports a zero, unconverted
 * result.
 */
namespace Offers
{
	public class ShareWinOnFacebookAction : OfferPopupAction
	{
		private readonly long coinsContext;
		private readonly WinSize winSize;
		private readonly FacebookManager facebook;
		private bool wasShared;

		public ShareWinOnFacebookAction(ActionData data, UIElement[] elements, long coinsContext, WinSize winSize) : base(data, elements)
		{
			this.coinsContext = coinsContext;
			this.winSize = winSize;

			facebook = FacebookManager.Instance;
			InitializeButton(Constants.ContextKeys.BUTTON_ID, Share);
		}

		public override void Dispose()
		{
			base.Dispose();

            FacebookManager.Instance.ShareFinished -= FacebookManager_ShareFinished;
		}

		private void FacebookManager_ShareFinished(bool success)
		{
			facebook.ShareFinished -= FacebookManager_ShareFinished;

			if (success) {
				AddCoins(coinsContext);

            	OnProcessed(new OfferActionEventArgs(coinsContext, OfferUserAction.SelectedHitZone, OfferConverted.YES));
			} else {
            	OnProcessed(new OfferActionEventArgs(0, OfferUserAction.SelectedHitZone, 0));
			}
		}
		
		private void Share()
		{
			if (!wasShared) {
				wasShared = true;

				// Subscribed on the button's share only, so a share finished elsewhere doesn't
				// complete this action.
				facebook.ShareFinished += FacebookManager_ShareFinished;
				facebook.ShareWin(winSize, coinsContext);
			}
		}
	}
}
