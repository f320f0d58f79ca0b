/*
 * Drives the dialogue box as a per-frame handshake. The caller calls ShowTextDialogue or
 * ShowChoiceDialogue each frame, and Update turns a released Enter, Z or pad A into the dismissed
 * flag. The next show call consumes that flag to report the result once and close the box. In
 * choice mode, Up and Down move a wrapping highlight over the parsed options. Draw and Wrap
 * measure text with the font, so LoadContent must run before either.
 */
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace test.GameComponents
{
    /// <summary>
    /// Shows one dialogue line or one set of choices at a time in a box at the bottom of the
    /// screen. The play screen passes the same line on every frame until the player dismisses it.
    /// </summary>
    public class DialogueManager
    {
        #region Fields
        /// <summary>
        /// The box covers the bottom 180 pixels; on a 600-high screen it spans y 420 to 600.
        /// </summary>
        private const int BOX_HEIGHT = 180;
        private const int MARGIN = 20;
        Game game;
        SpriteFont font;
        Texture2D boxTexture;
        Rectangle boxRectangle;
        string text = "";
        string question = "";
        List<string> optionKeys = new List<string>();
        List<string> optionTexts = new List<string>();
        bool isChoice;
        /// <summary>
        /// This flag is set only by Update and cleared by the show calls. While it is set, Update
        /// ignores all input, so one press is reported once.
        /// </summary>
        bool dismissed;
        int selected;
        #endregion

        #region Properties
        // True while a box is up.
        public bool DrawDialogue { get; private set; }
        // While true no key advances the dialogue; the pause menu sets it.
        public bool UpdateLock { get; set; }
        #endregion

        public DialogueManager(Game game)
        {
            this.game = game;
            boxRectangle = new Rectangle(0, Game1.Height - BOX_HEIGHT, Game1.Width, BOX_HEIGHT);
        }

        public void LoadContent()
        {
            font = game.Content.Load<SpriteFont>("Fonts\\damageNumber");
            boxTexture = new Texture2D(game.GraphicsDevice, 1, 1);
            boxTexture.SetData(new[] { new Color(0, 0, 40, 200) });
        }

        public void Reset()
        {
            DrawDialogue = false;
            UpdateLock = false;
            dismissed = false;
            selected = 0;
        }

        public void Update(GameTime gameTime)
        {
            if (!DrawDialogue || UpdateLock || dismissed)
                return;
            PlayerIndex player = LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One);
            if (isChoice)
            {
                // Count is never zero here, because a choice box opens only when at least one
                // option was parsed. Example with three options: Up from 0 gives (0 + 3 - 1) % 3 =
                // 2, and Down from 2 gives 0.
                if (InputManager.KeyReleased(Keys.Up) || InputManager.ButtonReleased(player, Buttons.DPadUp) || InputManager.ButtonReleased(player, Buttons.LeftThumbstickUp))
                    selected = (selected + optionKeys.Count - 1) % optionKeys.Count;
                if (InputManager.KeyReleased(Keys.Down) || InputManager.ButtonReleased(player, Buttons.DPadDown) || InputManager.ButtonReleased(player, Buttons.LeftThumbstickDown))
                    selected = (selected + 1) % optionKeys.Count;
            }
            if (InputManager.KeyReleased(Keys.Enter) || InputManager.KeyReleased(Keys.Z) || InputManager.ButtonReleased(player, Buttons.A))
                dismissed = true;
        }

        /// <summary>
        /// Puts the line in the box and returns false until the player dismisses it, then returns
        /// true once. The second argument is passed as false by every caller.
        /// </summary>
        public bool ShowTextDialogue(string line, bool autoAdvance)
        {
            text = line;
            // The first call, or a text line after a choice box, opens the box and returns false.
            // Later calls return false until Update marks the box dismissed.
            if (!DrawDialogue || isChoice)
            {
                isChoice = false;
                dismissed = false;
                DrawDialogue = true;
                return false;
            }
            if (!dismissed)
                return false;
            // Closing the box means the caller's next call, usually with the next line, opens a
            // fresh box through the branch above.
            dismissed = false;
            DrawDialogue = false;
            return true;
        }

        /// <summary>
        /// Shows the "- question" line and the "key Choice:text" options. Returns "" until an
        /// option is picked, then the picked option's scene key.
        /// </summary>
        public string ShowChoiceDialogue(List<string> choices)
        {
            // Options are parsed only when the box opens, so changing the list while the box is up
            // has no effect.
            if (!DrawDialogue || !isChoice)
            {
                question = "";
                optionKeys.Clear();
                optionTexts.Clear();
                foreach (string choice in choices)
                {
                    int at = choice.IndexOf("Choice:");
                    if (at >= 0)
                    {
                        // Example: "A Choice: Go left" gives key "A" and text "Go left". A line
                        // without "Choice:", such as "- Where now?", adds "Where now? " to the
                        // question.
                        optionKeys.Add(choice.Substring(0, at).Trim());
                        optionTexts.Add(choice.Substring(at + "Choice:".Length).Trim());
                    }
                    else
                        question += choice.Trim().TrimStart('-').Trim() + " ";
                }
                isChoice = true;
                dismissed = false;
                selected = 0;
                // With no options the box stays closed, so each call parses the list again and
                // returns "".
                DrawDialogue = optionKeys.Count != 0;
                return "";
            }
            if (!dismissed)
                return "";
            dismissed = false;
            DrawDialogue = false;
            isChoice = false;
            return optionKeys[selected];
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (!DrawDialogue)
                return;
            spriteBatch.Draw(boxTexture, boxRectangle, Color.White);
            Vector2 position = new Vector2(MARGIN, boxRectangle.Y + MARGIN / 2);
            if (!isChoice)
            {
                spriteBatch.DrawString(font, Wrap(text), position, Color.White);
                return;
            }
            spriteBatch.DrawString(font, Wrap(question), position, Color.White);
            position.Y += font.MeasureString(Wrap(question)).Y;
            for (int i = 0; i < optionTexts.Count; i++)
            {
                spriteBatch.DrawString(font, (i == selected ? "> " : "  ") + optionTexts[i], position, i == selected ? Color.Yellow : Color.White);
                position.Y += font.LineSpacing;
            }
        }

        /// <summary>
        /// Greedy word wrap to Game1.Width minus both margins, which is 760 pixels at 800 wide. A
        /// word wider than that stays whole on its own line, and an empty line gives an empty
        /// result.
        /// </summary>
        private string Wrap(string line)
        {
            StringBuilder wrapped = new StringBuilder();
            string current = "";
            foreach (string word in line.Split(' '))
            {
                if (current.Length > 0 && font.MeasureString(current + " " + word).X > Game1.Width - 2 * MARGIN)
                {
                    wrapped.Append(current).Append('\n');
                    current = word;
                }
                else
                    current = current.Length > 0 ? current + " " + word : word;
            }
            return wrapped.Append(current).ToString();
        }
    }
}
