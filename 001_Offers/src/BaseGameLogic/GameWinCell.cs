// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace BaseGameLogic
{
    public class GameWinCell
    {
        public bool win;
        public int row;
        public int col;
    }
}
