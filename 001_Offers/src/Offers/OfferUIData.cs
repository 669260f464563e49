// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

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
