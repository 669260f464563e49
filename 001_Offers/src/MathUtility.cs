// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class MathUtility
{
    public static T SelectRandomValue<T>(T[] values) { throw new System.NotImplementedException(); }
}
