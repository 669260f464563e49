// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class PersistenceManager
{
    public static int GetInt(string key, int defaultValue = 0) { throw new System.NotImplementedException(); }
    public static void SetInt(string key, int value) { }
    public static string GetString(string key, string defaultValue) { throw new System.NotImplementedException(); }
    public static void SetString(string key, string value) { }
    public static void Save() { }
}
