/*
 * Kinds of offer: monetization, ad-based or social.
 */
namespace Offers
{
    public enum OfferCategory
    {
        Monetization,
        AD,
        Social
    }
}
