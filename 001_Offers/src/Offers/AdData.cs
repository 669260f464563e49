// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Offers
{
    public class AdData
    {
        public string adType;
        public List<string> adProviders;
        public bool skipValidation;
    }
}
