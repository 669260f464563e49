// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Offers
{
    public static class OfferUserAction
    {
        public const int Closed = 0;
        public const int SelectedHitZone = 1;
    }
}
