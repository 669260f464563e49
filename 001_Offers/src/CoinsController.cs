// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CoinsController : MonoBehaviour
{
    public void AddCoins(long coins, bool animate) { }
    public void UpdateView() { }
}
