// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class GameObject : Object
    {
        public GameObject() { }
        public Transform transform { get; }
        public void SetActive(bool value) { }
        public T AddComponent<T>() where T : Component { throw new System.NotImplementedException(); }
        public T GetComponent<T>() { throw new System.NotImplementedException(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { throw new System.NotImplementedException(); }
    }
}
