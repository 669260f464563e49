// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Offers
{
    public class ProductInfo
    {
        public string real_product_is;
        public string real_product_was;
        public int virtual_product_is;
        public int virtual_product_was;
        public int virtual_gain_percents;
        public int virtual_gain_more_percents;
    }
}
