/*
 * Event data for a closed ad: whether the user clicked it.
 */
using System;

namespace Offers
{
    public class AdClosedEventArgs : EventArgs
    {
        public bool WasClick { get; set; }
    }
}
