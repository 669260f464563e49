// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class FormatUtility
{
    public static int ToInt(bool value) { throw new System.NotImplementedException(); }
    public static string FormatToTime(int seconds, FormatUtility.TimeFormat format) { throw new System.NotImplementedException(); }
    public enum TimeFormat
    {
        HMS,
        MS,
        S,
    }
}
