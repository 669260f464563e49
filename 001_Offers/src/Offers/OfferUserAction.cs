/*
 * Values for the user_action column of an offer display: a hit zone was selected, or the offer was
 * closed.
 */
namespace Offers
{
    public static class OfferUserAction
    {
        public const int SelectedHitZone = 1;
        public const int Closed = 2;
    }
}
