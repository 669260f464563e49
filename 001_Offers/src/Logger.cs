// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Logger
{
    public static void Log(string message) { }
    public static void Log(string message, string group) { }
    public static void LogFormat(string format, string group, params object[] args) { }
    public static void LogError(string message) { }
    public static void LogError(string message, string group) { }
    public static void LogErrorFormat(string format, string group, params object[] args) { }
}
