/*
 * Pays a coin prize for logging in to Facebook. The prize is fixed at construction as the
 * product's virtual amount times the current max bet. If already connected, Show reports success
 * at once without adding coins; otherwise it binds the button to Connect. Connect subscribes to
 * LoginFinished and starts the login, and the handler unsubscribes, adds the coins on success and
 * raises Processed.
 */
namespace Offers
{
	public class FacebookConnectAction : OfferPopupAction
	{
		private readonly FacebookManager facebook;
		private readonly long prize;

		private bool connecting;

		public FacebookConnectAction(ActionData data, UIElement[] elements, ProductInfo product) : base(data, elements)
		{
			// Example: a virtual_product_is of 10 with a MaxBet of 500 gives 5000. It is read once
			// here, so a later change to the bet leaves it as it is.
			prize = product.virtual_product_is * GameContext.GameLogic.Bet.MaxBet;
			facebook = FacebookManager.Instance;
		}

		public override void Show()
		{
			base.Show();

			if (facebook.Connected) {
				OnProcessed(new OfferActionEventArgs(prize, OfferUserAction.SelectedHitZone, OfferConverted.YES));
			} else {
				InitializeButton(Constants.ContextKeys.BUTTON_ID, Connect);
				InitializeLabel(Constants.ContextKeys.LABEL_ID, prize.ToString());
			}
		}

		public override void Dispose()
		{
			base.Dispose();

			facebook.LoginFinished -= Facebook_LoginFinished;
		}

		private void Facebook_LoginFinished(bool success)
		{
			facebook.LoginFinished -= Facebook_LoginFinished;

			if (success) {
				AddCoins(prize);

				OnProcessed(new OfferActionEventArgs(prize, OfferUserAction.SelectedHitZone, OfferConverted.YES));
			} else {
				OnProcessed(new OfferActionEventArgs(0, OfferUserAction.SelectedHitZone, 0));
			}
		}

		private void Connect()
		{
			// connecting is never reset, so any later click, even after a failed login, starts
			// nothing.
			if (!connecting) {
				connecting = true;

				facebook.LoginFinished += Facebook_LoginFinished;
				facebook.Connect(string.Empty, prize);
			}
		}
	}
}
