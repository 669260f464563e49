/*
 * Confirmation popup that closes like CloseAction and also shows the reward amount in a label.
 */
namespace Offers
{
    public class ConfirmAction : CloseAction
    {
        public ConfirmAction(ActionData data, UIElement[] elements, long reward) : base(data, elements)
        {
            // The "0,0" format would show 5 as "05", so small rewards use plain ToString.
            var text = reward > 10 ? reward.ToString("0,0") : reward.ToString();
            InitializeLabel("LabelId", text);
        }
    }
}
