// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Slots.GameFlow;

public class ScenesManager
{
    public static ScenesManager Instance { get; }
    public event Action LevelLoaded;
    public event Action LevelStartLoading;
    public string LoadedScene { get; }
    public bool IsLobby { get; }
    public bool IsGame { get; }
    public void LoadLobby(bool updateGameFlow, bool b) { }
    public void LoadGame(Game game) { }
}
