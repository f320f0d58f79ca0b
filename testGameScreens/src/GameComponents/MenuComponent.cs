/*
 * Keeps a list of strings and a selected index. Update moves the index with Up and Down on the
 * keyboard or pad one, wrapping at either end, and Draw lays the items downward from a set
 * position. The owner loads the font, sets the items and position, and handles confirmation itself
 * by reading SelectedIndex.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace test.GameComponents
{
    /// <summary>
    /// A vertical list of items, one a line, with the selected one highlighted.
    /// </summary>
    public class MenuComponent
    {
        #region Fields
        SpriteFont spriteFont;
        List<string> menuItems = new List<string>();
        Vector2 position;
        #endregion

        #region Properties
        public bool HasFocus { get; set; }
        public int SelectedIndex { get; set; }
        #endregion

        public MenuComponent(SpriteFont spriteFont, int selectedIndex)
        {
            this.spriteFont = spriteFont;
            SelectedIndex = selectedIndex;
        }

        public void SetMenuItems(List<string> items)
        {
            // Stores the caller's list itself, not a copy, and leaves SelectedIndex unchanged.
            menuItems = items;
        }

        public void SetPostion(Vector2 newPosition)
        {
            position = newPosition;
        }

        public void Update()
        {
            PlayerIndex player = LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One);
            // Items must be set and non-empty before Update, because Count is the divisor. Example
            // with three items: Up from 0 gives (0 + 3 - 1) % 3 = 2, and Down from 2 gives 0.
            if (InputManager.KeyReleased(Keys.Up) || InputManager.ButtonReleased(player, Buttons.DPadUp) || InputManager.ButtonReleased(player, Buttons.LeftThumbstickUp))
                SelectedIndex = (SelectedIndex + menuItems.Count - 1) % menuItems.Count;
            if (InputManager.KeyReleased(Keys.Down) || InputManager.ButtonReleased(player, Buttons.DPadDown) || InputManager.ButtonReleased(player, Buttons.LeftThumbstickDown))
                SelectedIndex = (SelectedIndex + 1) % menuItems.Count;
        }

        /// <summary>
        /// Draws one item a line, lineSpacing apart; highlightSelected draws the selected item in
        /// yellow.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, int lineSpacing, bool highlightSelected)
        {
            for (int i = 0; i < menuItems.Count; i++)
            {
                Color color = (highlightSelected && i == SelectedIndex) ? Color.Yellow : Color.White;
                // Item i is drawn i * lineSpacing pixels below position.
                spriteBatch.DrawString(spriteFont, menuItems[i], position + new Vector2(0, i * lineSpacing), color);
            }
        }
    }
}
