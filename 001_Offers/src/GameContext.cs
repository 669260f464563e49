/*
 * Builds the two shared objects lazily on first read and reuses them afterwards. GameLogic gives a
 * new GameManager the IO provider made by UnityConfigProviderFactory and wraps it in an adapter.
 * GameFlow is built from the game list stored under the "LobbyGames" tag. No code here resets
 * either field.
 */
using System.Collections.Generic;
using GameLogic;
using Slots.GameFlow;

/// <summary>
/// The game logic and the lobby's game flow, created once on first use.
/// </summary>
public static class GameContext
{
    private static GameLogicAdapter gameLogic;
    private static GameFlow gameFlow;

    public static GameLogicAdapter GameLogic
    {
        get
        {
            if (gameLogic == null)
            {
                IIOService io = new UnityConfigProviderFactory().CreateProvider();
                gameLogic = new GameLogicAdapter(new GameManager(io));
            }
            return gameLogic;
        }
    }

    public static GameFlow GameFlow
    {
        get
        {
            if (gameFlow == null)
            {
                gameFlow = new GameFlow(ResourcesManager.Instance.GetObjectByTag<List<Game>>("LobbyGames"));
            }
            return gameFlow;
        }
    }
}
