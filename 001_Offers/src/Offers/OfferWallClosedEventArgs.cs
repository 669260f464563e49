/*
 * Carries the coin amount collected when the offer wall closes.
 */
using System;

namespace Offers
{
    public class OfferWallClosedEventArgs : EventArgs
    {
        public int RewardCoins { get; set; }
    }
}
