// SKELETON (generated from gaps.md; to be replaced)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using GameLogic;

public class GameLogicAdapter
{
    public static int CurrentLevel { get; }
    public static long PrizeMultiplayer { get; }
    public static long GameBalance { get; }
    public static void AddCoins(long coins) { }
    public static void AddLevel(int level) { }
    public static void SetCoins(int coins) { }
    public static void SetLevel(int level) { }
    public static string GetUserStatistic() { throw new System.NotImplementedException(); }
    public static string GetSmallUserStatistic() { throw new System.NotImplementedException(); }
    public Diamonds Diamonds { get; }
    public Coins Coins { get; }
    public Bet Bet { get; }
    public GameFeeAsync Fee { get; }
    public long MaxBet { get; }
    public int Turn { get; }
    public void Spin(bool force) { }
}
