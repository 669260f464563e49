// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state) { }
    public static GameObject AddChild(GameObject parent, GameObject prefab) { throw new System.NotImplementedException(); }
}
