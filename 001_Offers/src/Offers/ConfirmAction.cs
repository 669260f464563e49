namespace Offers
{
    /// <summary>
    /// A close button that also shows the granted reward.
    /// </summary>
    public class ConfirmAction : CloseAction
    {
        public ConfirmAction(ActionData data, UIElement[] elements, long reward) : base(data, elements)
        {
            var reward2 = reward;
            // Values above 10 get group separators, for example 10500 becomes "10,500". Smaller
            // values avoid the zero padding of "0,0".
            var text = reward2 > 10 ? reward2.ToString("0,0") : reward2.ToString();
            InitializeLabel("LabelId", text);
        }
    }
}
