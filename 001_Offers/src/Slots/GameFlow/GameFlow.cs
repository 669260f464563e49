// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Slots.GameFlow
{
    public class GameFlow
    {
        public List<Game> GetGamesWithLevel(int level) { throw new System.NotImplementedException(); }
    }
}
