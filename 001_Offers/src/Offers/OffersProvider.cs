// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Offers
{
    public class OffersProvider
    {
        public OffersProvider(OffersConfigurationProvider configurationProvider, Database database, string locale) { }
        public LocationScenario GetLocationScenario(ScenarioLocation location) { throw new System.NotImplementedException(); }
        public List<OfferData> GetAdOffers(string adProvider) { throw new System.NotImplementedException(); }
        public List<PrefabData> GetAssetBundlesConfig() { throw new System.NotImplementedException(); }
        public void OnOfferDisplay(OfferItem offer, ScenarioLocation location, ProductInfo product, long gameBalance, int userAction, int converted) { }
        public void SetOfferTiers(OfferItem offer) { }
    }
}
