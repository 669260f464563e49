// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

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
