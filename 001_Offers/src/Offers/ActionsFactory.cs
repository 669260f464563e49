/*
 * Builds the popup action named by each ActionData, passing it the popup's UI elements plus
 * whatever context the setters stored earlier. The setters must run before GetAction so that the
 * actions see the current values: SetContext for coins and win size, SetProducts for the offer's
 * products, SetReward and SetAdProvider. Product-based actions draw products from the list in
 * order through an internal index, so each such entry takes the next product. GetAction returns
 * null when the list is used up or the name is unknown.
 */
using System.Collections.Generic;

namespace Offers
{
    public class ActionData
    {
        #region public properties

        public Dictionary<string, object> context;
        public string name;

        #endregion public properties
    }

    public class ActionsFactory
    {
        private IAdProvider adProvider;
        #region private properties

        private long coinsContext;
        /// <summary>
        /// Position in currentProducts of the next product to hand out; SetProducts resets it to 0.
        /// </summary>
        private int currentProductIndex;
        private IList<ProductInfo> currentProducts;
        private long reward;
        private WinSize winSize;

        #endregion private properties

        #region public methods

        public OfferPopupAction GetAction(ActionData data, UIElement[] elements)
        {
            switch (data.name)
            {
                case "Close":
                    return new CloseAction(data, elements);

                case "FacebookConnect":
                    var product = GetNextProduct();
                    // Null once the product list is exhausted; OffersManager.AddAction skips null
                    // actions.
                    return product != null ? new FacebookConnectAction(data, elements, product) : null;

                case "FacebookShareWin":
                    return new ShareWinOnFacebookAction(data, elements, coinsContext, winSize);

                case "Confirm":
                    return new ConfirmAction(data, elements, reward);

                case "BuyCoins":
                    var productInfo = GetNextProduct();
                    return productInfo != null ? new BuyCoinsAction(data, elements, productInfo) : null;

                case "Interstitial":
                    return new InterstitialAdAction(adProvider);

                case "RewardedVideo":
                    return new RewardedVideoAdAction(data, elements, adProvider, coinsContext);

                case "OfferWall":
                    return new OfferWallAdAction(adProvider);

                case "OfferWallButton":
                    return new OfferWallByButtonAdAction(data, elements, adProvider);

                default:
                    return null;
            }
        }

        public void SetAdProvider(IAdProvider provider)
        {
            adProvider = provider;
        }

        public void SetContext(long coinsContextValue, WinSize winSizeContext)
        {
            coinsContext = coinsContextValue;
            winSize = winSizeContext;
        }

        public void SetProducts(IList<ProductInfo> products)
        {
            currentProducts = products;
            // Restarting at 0 lets each newly shown offer hand out its products from the first one
            // again.
            currentProductIndex = 0;
        }

        public void SetReward(long rewardValue)
        {
            reward = rewardValue;
        }

        #endregion public methods

        #region private methods

        private ProductInfo GetNextProduct()
        {
            // Returns null when no list is set or every product has already been taken.
            if (currentProducts != null && currentProducts.Count > currentProductIndex)
            {
                var product = currentProducts[currentProductIndex];
                currentProductIndex++;
                // With a single product and a positive coin context, the coin amount is rewritten
                // in units of PrizeMultiplayer, rounded to nearest by adding 0.5 before the
                // truncating cast. For example, coinsContext 2500 and multiplier 1000 give 2.5 +
                // 0.5 = 3.0, so the value is 3. BuyCoinsAction multiplies by the same value, so
                // its prize shows as 3000.
                if (coinsContext > 0 && currentProducts.Count == 1)
                {
                    product.virtual_product_is = (int)(coinsContext * 1.0f / GameLogicAdapter.PrizeMultiplayer + 0.5f);
                }
                return product;
            }
            return null;
        }

        #endregion private methods
    }
}
