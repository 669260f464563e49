// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class EventDelegate
{
    public static EventDelegate Set(List<EventDelegate> list, EventDelegate.Callback callback) { throw new System.NotImplementedException(); }
    public delegate void Callback();
}
