// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Offers
{
    public static class OfferConverted
    {
        public const int NO = 0;
        public const int YES = 1;
    }
}
