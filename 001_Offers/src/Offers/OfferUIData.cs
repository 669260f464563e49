/*
 * An offer's display settings: prefab, actions, timer, animations and sounds. confirmPopup nests
 * another popup of the same shape.
 */
using System.Collections.Generic;

namespace Offers
{
    public class OfferUIData
    {
        public List<ActionData> actionsData;
        public PrefabData prefabData;
        public OfferUIData confirmPopup;
        public TimerData timerData;
        public string hideAnimationName;
        public string showAnimationName;
        public string soundKeyForHiding;
        public string soundKeyForShowing;
    }
}
