// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class EMail
{
    public static void SendFix(string userStatistic, string smallUserStatistic) { }
}
