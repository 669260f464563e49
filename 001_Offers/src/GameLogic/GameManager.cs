// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GameLogic
{
    public class GameManager
    {
        public GameExp exp;
        public long get_MaxBetlevelOfLevel() { throw new System.NotImplementedException(); }
        public long getBetLevel() { throw new System.NotImplementedException(); }
        public long getCurrentCrystalPriceExp() { throw new System.NotImplementedException(); }
        public bool is_allow_NextBetLevel() { throw new System.NotImplementedException(); }
        public bool is_allow_PrevBetLevel() { throw new System.NotImplementedException(); }
        public long getBetValue() { throw new System.NotImplementedException(); }
        public long setNextBetLevel() { throw new System.NotImplementedException(); }
        public long setPrevBetLevel() { throw new System.NotImplementedException(); }
        public long getCurrentWin() { throw new System.NotImplementedException(); }
        public int getGiftTimeSec() { throw new System.NotImplementedException(); }
        public string getGiftTimeStr() { throw new System.NotImplementedException(); }
        public bool isGiftCoins() { throw new System.NotImplementedException(); }
        public void buyCoins(long coins) { }
        public void addCoins(long coins) { }
        public void save() { }
        public long takeGiftCoins() { throw new System.NotImplementedException(); }
        public int getCurrentLevel() { throw new System.NotImplementedException(); }
        public bool is_move_to_next_level() { throw new System.NotImplementedException(); }
        public List<GameBonusRecord> getBonus() { throw new System.NotImplementedException(); }
        public double getCurrentBetLevel2MaxBetLevel() { throw new System.NotImplementedException(); }
        public long getExp() { throw new System.NotImplementedException(); }
    }
}
