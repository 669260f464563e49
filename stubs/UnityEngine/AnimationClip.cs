// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; }
        public void SampleAnimation(GameObject go, float time) { }
    }
}
