/*
 * Holds a location's chosen offers as a queue, front first, in the order given.
 */
using System.Collections.Generic;

namespace Offers
{
    public class LocationScenario
    {
        public LocationScenario(IEnumerable<OfferItem> offers)
        {
            OffersQueue = new Queue<OfferItem>(offers);
        }

        public Queue<OfferItem> OffersQueue { get; private set; }
    }
}
