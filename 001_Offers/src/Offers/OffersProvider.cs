/*
 * Builds what the game shows from the offer configuration, filtered against the player's history
 * in Database. A location's scenario comes from the ids listed under the location's enum name,
 * keeping only offers whose conditions hold. The products are chosen afterwards per offer by
 * SetOfferTiers. Each display is written back with the locale given at construction, so later
 * conditions can query it.
 */
using System.Collections.Generic;

namespace Offers
{
    public class OffersProvider
    {
        private readonly OffersConfigurationProvider configurationProvider;
        private readonly Database database;
        private readonly string locale;

        public OffersProvider(OffersConfigurationProvider configurationProvider, Database database, string locale)
        {
            this.configurationProvider = configurationProvider;
            this.database = database;
            this.locale = locale;
        }

        /// <summary>
        /// The location's offers whose conditions hold, in the configured order.
        /// </summary>
        public LocationScenario GetLocationScenario(ScenarioLocation location)
        {
            var offers = new List<OfferItem>();
            List<string> ids;
            // Scenario keys are ScenarioLocation names, such as "BigWin". A location without an
            // entry yields an empty scenario.
            if (configurationProvider.Scenarios.TryGetValue(location.ToString(), out ids))
            {
                foreach (var id in ids)
                {
                    // Ids with no matching offer are skipped. If two offers share an id, the first
                    // one found is used.
                    var data = configurationProvider.Offers.Find(offer => offer.id == id);
                    if (data != null && CheckConditions(data.conditions))
                        offers.Add(new OfferItem(data));
                }
            }
            return new LocationScenario(offers);
        }

        public List<OfferData> GetAdOffers(string adProvider)
        {
            return configurationProvider.Offers.FindAll(offer => offer.ad_data != null && offer.ad_data.adProviders.Contains(adProvider));
        }

        /// <summary>
        /// The bundles of all offers and their confirm popups, each once.
        /// </summary>
        public List<PrefabData> GetAssetBundlesConfig()
        {
            var result = new List<PrefabData>();
            foreach (var offer in configurationProvider.Offers)
            {
                // Follows the chain from offer to confirm popup to nested confirm popup, so nested
                // bundles are included too. Contains uses PrefabData's own equality.
                for (var ui = offer.ui_data; ui != null; ui = ui.confirmPopup)
                {
                    if (ui.prefabData != null && !result.Contains(ui.prefabData))
                        result.Add(ui.prefabData);
                }
            }
            return result;
        }

        public void OnOfferDisplay(OfferItem offer, ScenarioLocation location, ProductInfo product, long gameBalance, int userAction, int converted)
        {
            // A display without a product stores NULL in the product column.
            var productId = product != null ? product.real_product_is : null;
            database.RecordOfferDisplay(offer.Id, location.ToString(), productId, gameBalance, userAction, converted, locale);
        }

        /// <summary>
        /// Gives the offer the products of its first tier whose conditions hold.
        /// </summary>
        public void SetOfferTiers(OfferItem offer)
        {
            if (offer.Data.tiers == null)
                return;
            foreach (var tier in offer.Data.tiers)
            {
                // Tiers are tried in configured order, and a tier without conditions always
                // matches. If none matches, Products keeps its previous list, which is empty for a
                // new OfferItem.
                if (CheckConditions(tier.conditions))
                {
                    offer.Products = tier.products;
                    return;
                }
            }
        }

        /// <summary>
        /// Stops at the first failing condition, so later queries don't run. A null or empty list
        /// counts as satisfied.
        /// </summary>
        private bool CheckConditions(List<ConditionItem> conditions)
        {
            if (conditions != null)
            {
                foreach (var condition in conditions)
                {
                    if (!database.Check(condition))
                        return false;
                }
            }
            return true;
        }
    }
}
