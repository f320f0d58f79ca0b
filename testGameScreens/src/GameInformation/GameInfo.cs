/*
 * Holds the game's progress: play time in seconds through GameTime and PreviousTime, fed by the
 * stopwatch, plus integer counters with no logic of their own.
 */
using System.Diagnostics;

namespace test.GameInformation
{
    public class GameInfo
    {
        #region Fields
        // The stopwatch counts this session's play; PreviousTime holds what a loaded save had.
        public Stopwatch watch = new Stopwatch();
        #endregion

        #region Properties
        /// <summary>
        /// Game1 recomputes this on every update as PreviousTime plus the stopwatch's elapsed
        /// seconds.
        /// </summary>
        public double GameTime { get; set; }
        public double PreviousTime { get; set; }
        public int MinaArt { get; set; }
        public int MinaProgram { get; set; }
        public int TopGame { get; set; }
        public int PervGame { get; set; }
        public int AffectionMina { get; set; }
        public int AffectionSophie { get; set; }
        public int AffectionJinie { get; set; }
        #endregion
    }
}
