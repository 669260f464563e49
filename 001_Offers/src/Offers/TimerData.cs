/*
 * An offer timer's settings: tray support, format and UI block ids.
 */
namespace Offers
{
    public class TimerData
    {
        public bool supportTray;
        public bool fullFormat;
        public string ordinaryBlockId;
        public string clockBlockId;
        public string clockBlockTimeIsUpId;
        public string timeLabelId;
    }
}
