/*
 * Keeps a game list, replacing a null list with an empty one, and returns the games whose Level
 * equals a given level.
 */
using System.Collections.Generic;

namespace Slots.GameFlow
{
    /// <summary>
    /// The games of the lobby.
    /// </summary>
    public class GameFlow
    {
        public List<Game> Games { get; private set; }

        public GameFlow(List<Game> games)
        {
            Games = games ?? new List<Game>();
        }

        public List<Game> GetGamesWithLevel(int level)
        {
            return Games.FindAll(game => game.Level == level);
        }
    }
}
