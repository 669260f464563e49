/*
 * Puts an OfferWallAdAction behind a popup button. Show only binds the button, a click opens the
 * wall when the provider allows it, and the inner action's result is passed on unchanged as this
 * action's own.
 */
namespace Offers
{
	public class OfferWallByButtonAdAction : AdAction
	{
		private readonly OfferWallAdAction adAction;

		public OfferWallByButtonAdAction(ActionData data, UIElement[] elements, IAdProvider provider) : base(data, elements, provider)
		{
			adAction = new OfferWallAdAction(provider);
            adAction.Processed += AdAction_Processed;
		}

		public override void Dispose()
		{
            base.Dispose();

			adAction.Dispose();
		}

		public override void Show()
		{
			InitializeButton(Constants.ContextKeys.BUTTON_ID, Button_Click);
		}
		
		private void AdAction_Processed(object sender, OfferActionEventArgs e)
		{
        	OnProcessed(e);
		}

		private void Button_Click()
		{
        	// When the wall can't be shown, the click does nothing and no Processed is raised.
        	if (provider.CanShowOfferWall())
			{
				adAction.Show();
			}
        }
	}
}
