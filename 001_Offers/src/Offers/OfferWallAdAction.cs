/*
 * Shows the provider's offer wall. When the wall closes, this adds any coins it reports and raises
 * Processed. A positive RewardCoins is reported as a converted hit zone; zero or less adds nothing
 * and is reported with both codes set to 0.
 */
namespace Offers
{
	public class OfferWallAdAction : AdAction
	{
		public OfferWallAdAction(IAdProvider provider) : base(null, null, provider)
		{
		}

		public override void Dispose()
		{
            base.Dispose();

			provider.CloseOfferWall -= Provider_CloseOfferWall;
		}

		public override void Show()
		{
			// Removed first, so a wall shown again adds the handler once.
			provider.CloseOfferWall -= Provider_CloseOfferWall;
			provider.CloseOfferWall += Provider_CloseOfferWall;
			provider.ShowOfferWall();
		}

		private void Provider_CloseOfferWall(object sender, OfferWallClosedEventArgs e)
		{
			int coins = e.RewardCoins;

			if (coins > 0) {
				AddCoins(coins);

				OnProcessed(new OfferActionEventArgs(coins, OfferUserAction.SelectedHitZone, OfferConverted.YES));
			} else {
				OnProcessed(new OfferActionEventArgs(coins, 0, 0));
			}
		}
	}
}
