using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using test.GameComponents;

namespace test.GameScreens
{
    /// <summary>
    /// Lists the save slots. In save context a picked slot is written; in load context a picked
    /// slot that holds a save is loaded. When that succeeds the game goes back to the play screen.
    /// </summary>
    public class SaveLoadScreen : GameScreen
    {
        #region Fields
        MenuComponent menu;
        SpriteFont spriteFont;
        ScreenManager manager;
        #endregion

        #region Properties
        public MenuComponent Menu
        {
            get { return menu; }
        }
        // Set when the screen is opened, so the slots are checked again for saves.
        public bool ClearFlag { get; set; }
        public bool SaveContext { get; set; }
        public bool StartScreenContext { get; set; }
        #endregion

        public SaveLoadScreen(Game game, ScreenManager screenManager) : base(game)
        {
            Content = base.Game.Content;
            manager = screenManager;
        }

        protected override void LoadContent()
        {
            spriteFont = Content.Load<SpriteFont>("Fonts\\switchPartyFont");
            menu = new MenuComponent(spriteFont, 0);
            menu.SetPostion(new Vector2(Game1.Width / 3, Game1.Height / 3));
            menu.HasFocus = true;
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            if (ClearFlag)
            {
                List<string> slots = new List<string>();
                for (int i = 0; i < Global.slotList.Length; i++)
                    slots.Add("Slot " + (i + 1) + (Global.SaveDevice.FileExists(Global.containerName, Global.slotList[i]) ? "" : " (Empty)"));
                menu.SetMenuItems(slots);
                ClearFlag = false;
            }
            menu.Update();
            PlayerIndex player = LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One);
            if (InputManager.KeyReleased(Keys.Enter) || InputManager.ButtonReleased(player, Buttons.A))
            {
                // A save or load that fails, or a load of an empty slot, buzzes and stays here.
                if (SaveContext ? !GameRef.gamePlayScreen.TriggerSave(menu.SelectedIndex) : !GameRef.gamePlayScreen.TriggerLoad(menu.SelectedIndex))
                {
                    Game1.audioManager.PlayBuzzSound();
                    return;
                }
                Game1.audioManager.PlaySelectSound();
                manager.ChangeScreens(GameRef.gamePlayScreen);
            }
            else if (InputManager.KeyReleased(Keys.Escape) || InputManager.ButtonReleased(player, Buttons.B))
            {
                Game1.audioManager.PlayBackSound();
                manager.ChangeScreens(GameRef.gamePlayScreen);
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Game1.spriteBatch.DrawString(spriteFont, SaveContext ? "Save to which slot?" : "Load which slot?", new Vector2(Game1.Width / 3, Game1.Height / 3 - 2 * spriteFont.LineSpacing), Color.White);
            menu.Draw(Game1.spriteBatch, spriteFont.LineSpacing, true);
            base.Draw(gameTime);
        }
    }
}
