/*
 * Action whose button closes the popup, reporting Closed, not converted and no product.
 */
namespace Offers
{
    public class CloseAction : OfferPopupAction
    {
        public CloseAction(ActionData data, UIElement[] elements) : base(data, elements)
        {
            InitializeButton("ButtonId", Close);
        }

        private void Close()
        {
            OnProcessed(new OfferActionEventArgs(null, OfferUserAction.Closed, OfferConverted.NO));
        }
    }
}
