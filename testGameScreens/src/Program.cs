using System;

namespace test
{
    public static class Program
    {
        /// <summary>
        /// The main entry point of the game.
        /// </summary>
        [STAThread]
        static void Main()
        {
            using (Game1 game = new Game1())
                game.Run();
        }
    }
}
