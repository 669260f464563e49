// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Slots.GameFlow;

public static class GameContext
{
    public static GameLogicAdapter GameLogic { get; }
    public static GameFlow GameFlow { get; }
}
