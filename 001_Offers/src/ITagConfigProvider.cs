// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public interface ITagConfigProvider
{
    bool TryGetObjectByTag<T>(string tag, out T value);
    T GetObjectByTag<T>(string tag);
}
