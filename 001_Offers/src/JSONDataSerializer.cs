// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class JSONDataSerializer
{
    public string Serialize(object data) { throw new System.NotImplementedException(); }
    public T Deserialize<T>(string json) { throw new System.NotImplementedException(); }
}
