/*
 * Carries the outcome an offer action raises through Processed: a coin reward or a product, plus
 * user-action and conversion codes. GetPrize turns this into coins, using the product's virtual
 * amount times the prize multiplier when a product is set, and the stored reward otherwise.
 */
using System;

namespace Offers
{
	public class OfferActionEventArgs : EventArgs
	{
		public OfferActionEventArgs(long reward, int userAction, int converted)
		{
			Reward = reward;
			UserAction = userAction;
			Converted = converted;
        }

		public OfferActionEventArgs(ProductInfo product, int userAction, int converted)
		{
			Product = product;
			UserAction = userAction;
			Converted = converted;
        }

		public int Converted { get; private set; }
		public ProductInfo Product { get; private set; }
		public long Reward { get; private set; }
		public int UserAction { get; private set; }

		/// <summary>
		/// The Facebook actions report a failure with 0 as converted, so they count as unsuccessful
		/// here.
		/// </summary>
		public bool Succesfull {
			get { return UserAction == OfferUserAction.SelectedHitZone && Converted == OfferConverted.YES; }
		}

		public long GetPrize()
		{
			long prize;

			if (Product == null) {
				prize = Reward;
			} else {
				prize = Product.virtual_product_is * GameLogicAdapter.PrizeMultiplayer;
			}

			return prize;
		}
	}
}
