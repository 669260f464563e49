// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public WWW(string url) { }
        public string error { get; }
        public string text { get; }
        public byte[] bytes { get; }
        public Texture2D texture { get; }
        public void Dispose() { }
    }
}
