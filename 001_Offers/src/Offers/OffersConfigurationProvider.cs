using System.Collections.Generic;

namespace Offers
{
    /// <summary>
    /// Reads the "Offers" tag: the offers and, per location name, the ids of the offers it queues.
    /// </summary>
    public class OffersConfigurationProvider
    {
        public OffersConfigurationProvider(ITagConfigProvider tagConfigProvider)
        {
            var configuration = tagConfigProvider.GetObjectByTag<OffersConfiguration>("Offers");
            Offers = configuration.offers;
            Scenarios = configuration.scenarios;
        }

        public List<OfferData> Offers { get; private set; }

        public Dictionary<string, List<string>> Scenarios { get; private set; }
    }

    public class OffersConfiguration
    {
        public List<OfferData> offers;
        public Dictionary<string, List<string>> scenarios;
    }
}
