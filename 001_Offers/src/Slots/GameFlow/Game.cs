// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using HybridLobby;

namespace Slots.GameFlow
{
    public class Game
    {
        public string Name { get; }
        public PortalType PortalType { get; }
        public string ImageAsetBundle { get; }
        public SplashData Splash { get; }
        public long GetReward(long maxBet) { throw new System.NotImplementedException(); }
    }
}
