// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GameLogic
{
    public class GameExp
    {
        public long getEdgeExpOfLevel(int level) { throw new System.NotImplementedException(); }
        public long getExpOfLevel(int level) { throw new System.NotImplementedException(); }
        public void addExp(long exp) { }
    }
}
