/*
 * Values for the converted column of an offer display row.
 */
namespace Offers
{
    public static class OfferConverted
    {
        public const int YES = 1;
        public const int NO = 2;
    }
}
