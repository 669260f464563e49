// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ApplicationManager
{
    public static ApplicationManager Instance { get; }
    public static bool CanQuitOnPause { get; set; }
    public int Day { get; }
    public int LaunchNumber { get; }
    public event Action SessionStart;
    public event Action SessionEnd;
}
