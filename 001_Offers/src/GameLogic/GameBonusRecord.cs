/*
 * A bonus of one class, its value and its last value.
 */
namespace GameLogic
{
    public class GameBonusRecord
    {
        public GameClassBonus type;
        public long value;
        public long lastValue;
    }
}
