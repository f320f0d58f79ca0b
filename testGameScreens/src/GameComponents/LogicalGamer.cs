using Microsoft.Xna.Framework;

namespace test.GameComponents
{
    public enum LogicalGamerIndex
    {
        One
    }

    /// <summary>
    /// Maps a logical player to the pad that player uses; the first player is on pad one.
    /// </summary>
    public static class LogicalGamer
    {
        public static PlayerIndex GetPlayerIndex(LogicalGamerIndex index)
        {
            return (PlayerIndex)index;
        }
    }
}
