using System;
using System.Collections;
using Slots.GameFlow;
using UnityEngine;

/// <summary>
/// Knows the loaded scene: the lobby at start, then the lobby or a game. The switch itself is the engine's; a
/// game's scene loads behind the Loading scene while the downloading popup shows.
/// </summary>
public class ScenesManager : BaseGenericSingleton<ScenesManager>
{
    private const string LOBBY_SCENE = "Lobby";
    private const string LOADING_SCENE = "Loading";

    [SerializeField]
    protected GameIsBeingDownloadedPopup downloadingPopup;

    public event Action LevelLoaded;
    public event Action LevelStartLoading;

    public string LoadedScene { get; private set; }

    public bool IsLobby
    {
        get { return LoadedScene == LOBBY_SCENE; }
    }

    public bool IsGame
    {
        get { return !IsLobby && LoadedScene != LOADING_SCENE; }
    }

    protected override void UniqueAwake()
    {
        LoadedScene = LOBBY_SCENE;
    }

    public void LoadLobby(bool updateGameFlow, bool b)
    {
        if (updateGameFlow)
        {
            GameFlowManager.Instance.UpdateGameFlow();
        }
        LoadScene(LOBBY_SCENE);
    }

    public void LoadGame(Game game)
    {
        downloadingPopup.Show();
        LoadScene(LOADING_SCENE);
        StartCoroutine(LoadSceneNextFrame(game.Name));
    }

    private IEnumerator LoadSceneNextFrame(string scene)
    {
        yield return null;
        LoadScene(scene);
    }

    private void LoadScene(string scene)
    {
        OnLevelStartLoading();
        LoadedScene = scene;
        Logger.Log("Scene loaded: " + scene);
        OnLevelLoaded();
    }

    private void OnLevelStartLoading()
    {
        var handler = LevelStartLoading;
        if (handler != null) handler();
    }

    private void OnLevelLoaded()
    {
        var handler = LevelLoaded;
        if (handler != null) handler();
    }
}
