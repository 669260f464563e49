// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SlibBridge
{
    public static SlibBridge Instance { get; }
    public static string GetPackageName() { throw new System.NotImplementedException(); }
    public static bool IsComponentReady() { throw new System.NotImplementedException(); }
    public static void LaunchRater() { }
    public string GetLocale() { throw new System.NotImplementedException(); }
}
