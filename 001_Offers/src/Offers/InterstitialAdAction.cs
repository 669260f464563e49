/*
 * Shows an interstitial ad through the provider. When CloseAd fires, it raises Processed with no
 * product, so GetPrize yields 0, and with the click flag as an int used as both user action and
 * converted.
 */
namespace Offers
{
	public class InterstitialAdAction : AdAction
	{
		public InterstitialAdAction(IAdProvider provider) : base(null, null, provider)
		{
		}

		public override void Dispose()
		{
            base.Dispose();

			provider.CloseAd -= Provider_CloseInterstitial;
		}

		public override void Show()
		{
			provider.CloseAd += Provider_CloseInterstitial;
			provider.ShowInterstitial();
        }
		
		private void Provider_CloseInterstitial(object sender, AdClosedEventArgs e)
		{
			int clicked = FormatUtility.ToInt(e.WasClick);
        	OnProcessed(new OfferActionEventArgs(null, clicked, clicked));
		}
	}
}
