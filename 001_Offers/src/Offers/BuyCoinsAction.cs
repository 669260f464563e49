/*
 * Purchase button for one product. It shows store prices from PaymentManager, coin amounts scaled
 * by PrizeMultiplayer, gain percentages and the current level. A click buys the product's
 * real_product_is SKU. It subscribes to PaymentManager only when Buy runs, reacts only to results
 * for its own SKU, and reports them through OnProcessed: converted after crediting the prize, not
 * converted on error. TimeOut swaps in a disabled button.
 */
using UnityEngine;

namespace Offers
{
    public class BuyCoinsAction : OfferPopupAction
    {
        private readonly PaymentManager paymentManager;
        private readonly long prize;
        private readonly ProductInfo product;
        private readonly string skuKey;

        private readonly UIButton button;
        private readonly long bet;

        public BuyCoinsAction(ActionData data, UIElement[] elements, ProductInfo product) : base(data, elements)
        {
            // Products store coin amounts in units of this multiplier. For example,
            // virtual_product_is 3 with multiplier 1000 gives a prize of 3000 coins.
            bet = GameLogicAdapter.PrizeMultiplayer;
            this.product = product;
            paymentManager = PaymentManager.Instance;
            skuKey = product.real_product_is;
            prize = product.virtual_product_is * bet;

            button = InitializeButton("ButtonId", Buy);
            IntializeLabels(product);
            InitializeLabel("LavelLabelId", GameLogicAdapter.CurrentLevel.ToString());
        }

        public override void Dispose()
        {
            base.Dispose();
            // Detaches the handlers that Buy attaches, so a disposed action no longer reacts to
            // later purchase results.
            paymentManager.PurchaseSucceeded -= PaymentManager_PurchaseSucceeded;
            paymentManager.PurchaseError -= PaymentManager_PurchaseError;
        }

        private void PaymentManager_PurchaseError(object sender, PurchaseErrorArgs e)
        {
            // Other subscribers share the payment manager's events, so only results for this
            // action's SKU are reported.
            if (skuKey == e.ProductId)
            {
                OnProcessed(new OfferActionEventArgs(product, OfferUserAction.SelectedHitZone, OfferConverted.NO));
            }
        }

        private void PaymentManager_PurchaseSucceeded(object sender, PurchaseArgs purchaseArgs)
        {
            if (skuKey == purchaseArgs.ProductId)
            {
                // Coins are credited before Processed fires, so OffersManager sees the purchase as
                // already applied.
                AddCoins(prize);
                OnProcessed(new OfferActionEventArgs(product, OfferUserAction.SelectedHitZone, OfferConverted.YES));
            }
        }

        public override void TimeOut()
        {
            base.TimeOut();
            // If the context names a disabled-button object, it replaces the live button.
            // Otherwise the live button is only disabled.
            var disabledButton = GetGameObjectFromContext("DisabledButtonId");
            if (disabledButton != null)
            {
                disabledButton.SetActive(true);
                button.gameObject.SetActive(false);
            }
            else
            {
                button.isEnabled = false;
            }
        }

        private void Buy()
        {
            // When payments are not initialized the click does nothing, and no Processed event
            // follows.
            if (paymentManager.IsInitialized)
            {
                paymentManager.PurchaseError += PaymentManager_PurchaseError;
                paymentManager.PurchaseSucceeded += PaymentManager_PurchaseSucceeded;
                paymentManager.Purchase(skuKey);
            }
        }

        private void IntializeLabels(ProductInfo productInfo)
        {
            var realProductIs = paymentManager.GetProductPriceById(productInfo.real_product_is);
            InitializeLabel("RealProductIsLabelId", realProductIs);

            var realProductWas = paymentManager.GetProductPriceById(productInfo.real_product_was);
            InitializeLabel("RealProductWasLabelId", realProductWas);

            // The "0,0" format adds thousands separators and always shows at least two digits, so
            // 5 would read "05".
            var virtualProductIs = (productInfo.virtual_product_is * bet).ToString("0,0");
            InitializeLabel("VirtualProductIsLabelId", virtualProductIs);

            var virtualProductWas = (productInfo.virtual_product_was * bet).ToString("0,0");
            InitializeLabel("VirtualProductWasLabelId", virtualProductWas);

            var virtualGainPercents = $"{productInfo.virtual_gain_percents}%";
            InitializeLabel("VirtualGainPercentsLabelId", virtualGainPercents);

            // The extra-gain label is shown with a leading plus sign, and the base percentage
            // without one.
            var virtualGainMorePercents = $"+{productInfo.virtual_gain_more_percents}%";
            InitializeLabel("VirtualGainMorePercentsLabelId", virtualGainMorePercents);
        }
    }
}
