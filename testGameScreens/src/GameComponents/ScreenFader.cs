using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace test.GameComponents
{
    /// <summary>
    /// A black overlay drawn over the whole screen with alpha TransitionValue (0 clear, 255 black).
    /// </summary>
    public class ScreenFader
    {
        #region Fields
        private const int FADE_SPEED = 15;
        Game game;
        Texture2D fadeTexture;
        #endregion

        #region Properties
        public int TransitionValue { get; private set; }
        // Fades to black, raises SwitchOK for one update when fully dark, then fades back in.
        public bool IsFadeOut { get; set; }
        public bool IsFadeIn { get; private set; }
        public bool IsFadeSpecial { get; set; }
        // Fades to black and stays black.
        public bool IsFadeScreen { get; set; }
        public bool SwitchOK { get; private set; }
        #endregion

        public ScreenFader(Game game)
        {
            this.game = game;
        }

        public void LoadContent()
        {
            fadeTexture = new Texture2D(game.GraphicsDevice, 1, 1);
            fadeTexture.SetData(new[] { Color.White });
        }

        /// <summary>
        /// Starts fully black and fades in.
        /// </summary>
        public void FadeMeIn()
        {
            IsFadeScreen = false;
            IsFadeOut = false;
            SwitchOK = false;
            TransitionValue = 255;
            IsFadeIn = true;
        }

        public void Update()
        {
            if (SwitchOK)
            {
                SwitchOK = false;
                IsFadeOut = false;
                IsFadeIn = true;
            }
            else if (IsFadeOut || IsFadeScreen)
            {
                TransitionValue = MathHelper.Min(255, TransitionValue + FADE_SPEED);
                if (TransitionValue == 255 && IsFadeOut)
                    SwitchOK = true;
            }
            else if (IsFadeIn)
            {
                TransitionValue = MathHelper.Max(0, TransitionValue - FADE_SPEED);
                if (TransitionValue == 0)
                    IsFadeIn = false;
            }
        }

        public void Draw()
        {
            if (TransitionValue > 0)
                Game1.spriteBatch.Draw(fadeTexture, new Rectangle(0, 0, Game1.Width, Game1.Height), new Color(0, 0, 0, TransitionValue));
        }
    }
}
