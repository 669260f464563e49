// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Analytic
{
    public static void SendEvent(string eventName) { }
    public static void SendEvent(string eventName, Analytic.Status status) { }
    public static void SendEvent(string eventName, long code) { }
    public static void SendEventFormat(string format, params object[] args) { }
    public enum Status
    {
        None,
        GenericError,
    }
}
