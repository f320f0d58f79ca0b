/*
 * Builds the game's shared parts in the constructor (window size, save device, audio and the three
 * screens) and makes the play screen the active component. Each frame, Update refreshes input
 * first, then recomputes play time and advances audio before the active screen updates. Draw
 * clears to black and wraps all component drawing in one SpriteBatch Begin/End, so screens draw
 * through Game1.spriteBatch without starting a batch of their own.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EasyStorage;
using test.GameComponents;
using test.GameInformation;
using test.GameScreens;

namespace test
{
    public class Game1 : Game
    {
        #region Fields
        /// <summary>
        /// These sizes are read here for the back buffer, and elsewhere for full-screen rectangles
        /// and layout.
        /// </summary>
        public static int Width = 800;
        public static int Height = 600;
        /// <summary>
        /// This stays null until LoadContent runs, so components may draw with it only after
        /// content is loaded.
        /// </summary>
        public static SpriteBatch spriteBatch;
        public static AudioManager audioManager;

        GraphicsDeviceManager graphics;
        ScreenManager screenManager;
        private Dictionary<string, Background> bgDict;

        public GameInfo gameInfo;
        public GamePlayScreen gamePlayScreen;
        public SaveLoadScreen saveLoadScreen;
        public EndOfGameScreen endOfGameScreen;
        #endregion

        #region Initializations
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = Width;
            graphics.PreferredBackBufferHeight = Height;
            Content.RootDirectory = "Content";

            bgDict = new Dictionary<string, Background>();
            gameInfo = new GameInfo();
            Global.SaveDevice = new SaveDevice();
            audioManager = new AudioManager(this);
            screenManager = new ScreenManager(this);
            gamePlayScreen = new GamePlayScreen(this, screenManager);
            saveLoadScreen = new SaveLoadScreen(this, screenManager);
            endOfGameScreen = new EndOfGameScreen(this, screenManager);
            // The play screen is added before Initialize, so base.Initialize initializes it along
            // with the rest of the game.
            screenManager.ChangeScreens(gamePlayScreen);
        }

        protected override void Initialize()
        {
            gameInfo.watch.Start();
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }
        #endregion

        #region General Functions
        /// <summary>
        /// Backgrounds are loaded on first use and cached by name, as portraits are.
        /// </summary>
        public Background getBG(string bgName)
        {
            if (!bgDict.ContainsKey(bgName))
            {
                // The asset key is "Backgrounds\\" plus the name. If Load throws, nothing is
                // cached and the next call tries again.
                bgDict.Add(bgName, new Background(Content.Load<Texture2D>("Backgrounds\\" + bgName)));
            }
            return bgDict[bgName];
        }
        #endregion

        #region Drawing
        protected override void Update(GameTime gameTime)
        {
            // Input is refreshed before the screens update, so every screen sees this frame's keys.
            InputManager.Update();
            // Example: a loaded save with PreviousTime 120 and 30 seconds on the stopwatch gives
            // GameTime 150.
            gameInfo.GameTime = gameInfo.PreviousTime + gameInfo.watch.Elapsed.TotalSeconds;
            audioManager.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            base.Draw(gameTime);
            spriteBatch.End();
        }
        #endregion
    }
}
