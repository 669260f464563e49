// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Offers
{
    public class OfferItem
    {
        public string Id { get; }
        public OfferData Data { get; }
        public OfferUIData UIData { get; }
        public OfferCategory CategoryType { get; }
        public AdData AdData { get; }
        public IList<ProductInfo> Products { get; }
        public bool HasConfirmPopup { get; }
        public OfferUIData ConfirmPopup { get; }
    }
}
