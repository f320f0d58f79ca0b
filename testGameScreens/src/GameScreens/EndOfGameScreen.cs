/*
 * Draws a centred end message and waits for Enter or pad A. It then resets the play screen, starts
 * that screen's fade-in from black and makes it active again. Its own fader is updated each frame
 * and drawn last, so any fade covers the text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using test.GameComponents;

namespace test.GameScreens
{
    /// <summary>
    /// Shown when the story ends; Enter or A starts a new game.
    /// </summary>
    public class EndOfGameScreen : GameScreen
    {
        #region Fields
        public static ScreenFader screenFader;
        SpriteFont spriteFont;
        ScreenManager manager;
        #endregion

        public EndOfGameScreen(Game game, ScreenManager screenManager) : base(game)
        {
            Content = base.Game.Content;
            manager = screenManager;
            screenFader = new ScreenFader(game);
        }

        protected override void LoadContent()
        {
            spriteFont = Content.Load<SpriteFont>("Fonts\\switchPartyFont");
            screenFader.LoadContent();
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            screenFader.Update();
            if (InputManager.KeyReleased(Keys.Enter) || InputManager.ButtonReleased(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.A))
            {
                // FadeMeIn sets the play screen's overlay fully black before the switch, so the
                // new game appears by fading in.
                GamePlayScreen.screenFader.FadeMeIn();
                GameRef.gamePlayScreen.NewGame();
                // ChangeScreens removes this screen from the game's components, so it is no longer
                // updated or drawn after this.
                manager.ChangeScreens(GameRef.gamePlayScreen);
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Each line is centred at x = 400 minus half its width on the 800-wide screen; the
            // lines sit at y 200 and 300.
            Game1.spriteBatch.DrawString(spriteFont, "THE END", new Vector2(Game1.Width / 2 - spriteFont.MeasureString("THE END").X / 2, Game1.Height / 3), Color.White);
            Game1.spriteBatch.DrawString(spriteFont, "Press Enter to start a new game", new Vector2(Game1.Width / 2 - spriteFont.MeasureString("Press Enter to start a new game").X / 2, Game1.Height / 2), Color.White);
            screenFader.Draw();
            base.Draw(gameTime);
        }
    }
}
