using System.Collections.Generic;

namespace Offers
{
    /// <summary>
    /// An offer as configured: it is queued when all its conditions hold, and the first tier whose
    /// conditions hold gives its products.
    /// </summary>
    public class OfferData
    {
        public string id;
        public OfferCategory category;
        public int time;
        public OfferUIData ui_data;
        public AdData ad_data;
        public List<ConditionItem> conditions;
        public List<OfferTier> tiers;
    }

    public class OfferTier
    {
        public List<ConditionItem> conditions;
        public List<ProductInfo> products;
    }
}
