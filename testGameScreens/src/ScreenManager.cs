using Microsoft.Xna.Framework;
using test.GameScreens;

namespace test
{
    public class ScreenManager
    {
        #region Fields
        Game game;
        GameScreen currentScreen;
        #endregion

        public ScreenManager(Game game)
        {
            this.game = game;
        }

        /// <summary>
        /// Only one screen is a game component at a time: the current one is taken out and the
        /// new one put in, which initializes it the first time it is added.
        /// </summary>
        public void ChangeScreens(GameScreen newScreen)
        {
            if (currentScreen != null)
                game.Components.Remove(currentScreen);
            currentScreen = newScreen;
            game.Components.Add(newScreen);
        }
    }
}
