// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Offers
{
    public class Database
    {
        public Database() { }
        public void RecordTouch(int touch) { }
        public void RecordStartSession(int day, int launchNumber) { }
        public void RecordEndSession() { }
        public void RecordPurchase(string productId, int success) { }
    }
}
