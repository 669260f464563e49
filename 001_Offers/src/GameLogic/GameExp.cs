using System;

namespace GameLogic
{
    /// <summary>
    /// The player's experience and the exp span of each level; levels past the table keep the last span.
    /// </summary>
    public class GameExp
    {
        private readonly GameManager manager;
        private readonly long[] spans;

        public long value;

        public GameExp(GameManager manager, long[] spans)
        {
            this.manager = manager;
            this.spans = spans;
        }

        /// <summary>
        /// The exp at which the level starts.
        /// </summary>
        public long getEdgeExpOfLevel(int level)
        {
            long edge = 0;
            for (int i = 0; i < level; i++)
            {
                edge += getExpOfLevel(i);
            }
            return edge;
        }

        public long getExpOfLevel(int level)
        {
            return spans[Math.Min(level, spans.Length - 1)];
        }

        public int getLevelOfExp(long exp)
        {
            int level = 0;
            long edge = getExpOfLevel(0);
            while (edge <= exp)
            {
                level++;
                edge += getExpOfLevel(level);
            }
            return level;
        }

        public void addExp(long exp)
        {
            value += exp;
            manager.updateLevel();
        }
    }
}
