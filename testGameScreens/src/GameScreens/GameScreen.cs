/*
 * Base for the screens: a drawable game component with a settable ContentManager, and GameRef,
 * which casts Game to Game1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace test.GameScreens
{
    public abstract class GameScreen : DrawableGameComponent
    {
        #region Properties
        public ContentManager Content { get; set; }

        public Game1 GameRef
        {
            get { return (Game1)Game; }
        }
        #endregion

        public GameScreen(Game game) : base(game)
        {
        }
    }
}
