public static class GameObjectUtility
{
    /// <summary>
    /// Makes the callback the button's only click handler.
    /// </summary>
    public static void SetEventDelegate(UIButton button, EventDelegate.Callback callback)
    {
        EventDelegate.Set(button.onClick, callback);
    }
}
