using HybridLobby;

public class GameFlowManager : BaseGenericSingleton<GameFlowManager>
{
    /// <summary>
    /// Secret games the player's level has reached become unlocked.
    /// </summary>
    public void UpdateGameFlow()
    {
        foreach (var game in GameContext.GameFlow.Games)
        {
            if (game.PortalType == PortalType.Secret && game.Level <= GameLogicAdapter.CurrentLevel)
            {
                game.PortalType = PortalType.SecretUnlocked;
            }
        }
    }
}
