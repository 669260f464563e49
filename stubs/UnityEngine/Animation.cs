// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Animation : Component
    {
        public AnimationClip clip { get; }
        public AnimationState this[string name] { get { throw new System.NotImplementedException(); } }
        public bool Play() { throw new System.NotImplementedException(); }
        public bool Play(string animation) { throw new System.NotImplementedException(); }
        public void Stop() { }
        public AnimationClip GetClip(string name) { throw new System.NotImplementedException(); }
    }
}
