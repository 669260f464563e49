// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ConnectAction : ExecutingAction
{
    public ConnectAction(FacebookWrapper facebook, string location) { }
    public bool Success { get; }
    public void BreakConnections() { }
}
