// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GameLogic
{
    public class GameFeeAsync
    {
        public long getCoins() { throw new System.NotImplementedException(); }
        public void stop(int operationId) { }
        public int startCoins(long coins) { throw new System.NotImplementedException(); }
        public int startCoinsLoss() { throw new System.NotImplementedException(); }
        public int startCoinsWin() { throw new System.NotImplementedException(); }
        public double getPartLevel() { throw new System.NotImplementedException(); }
        public int getLevel() { throw new System.NotImplementedException(); }
        public void reset() { }
        public long getExp() { throw new System.NotImplementedException(); }
        public int startExpDiamond() { throw new System.NotImplementedException(); }
        public int startExpSpin() { throw new System.NotImplementedException(); }
    }
}
