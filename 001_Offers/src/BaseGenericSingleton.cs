// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BaseGenericSingleton<T> : MonoBehaviour
{
    public static T Instance { get; }
    protected virtual void UniqueAwake() { }
}
