/*
 * Runs the story part of a scene-based visual novel. LoadContent reads numbered scene text files
 * into a dictionary keyed by scene id. Each Update then passes one step of the current scene
 * (dialogue lines, choices, an attribute change, a fork, then the Next link) to the shared
 * DialogueManager. Every move to another scene goes through DetermineFade: a background change
 * makes the ScreenFader fade out, and Update calls SwitchMap once the fader reports SwitchOK;
 * otherwise SwitchMap runs at once and reloads the working lists and music. A pause menu locks the
 * dialogue and leads to the save/load screen, where TriggerSave and TriggerLoad keep the scene id
 * and stats in a fixed line order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using test.GameComponents;
using test.GameInformation;
using EasyStorage;


namespace test.GameScreens
{
    public class GamePlayScreen : GameScreen
    {

        #region Fields
        /// <summary>
        /// Number of unprefixed scene files read, named "0" to "104"; the winning and losing counts
        /// below are read with the "WC" and "LC" prefixes, such as "WC0" to "WC2".
        /// </summary>
        private const int NORMAL_SCENES = 105;
        private const int WINNING_SCENES = 3;
        private const int LOSING_SCENES = 3;
        /// <summary>
        /// Scene id the story starts from, used by the constructor and by NewGame.
        /// </summary>
        private const string STARTING_SCENE = "0";
        MenuComponent menu;
        Texture2D menuTexture;
        Rectangle menuRectangle;
        public static SpriteFont spriteFont;
        public static SpriteFont saveLoadFont;
        public static string HERO_NAME = "Harry";
        /// <summary>
        /// Every scene that parsed, keyed by its file name without extension, such as "12" or
        /// "LC1"; Next lines, fork routes, choice results and save files all name scenes by these
        /// keys.
        /// </summary>
        private Dictionary<string, Scene> sceneDict;
        /// <summary>
        /// Portrait textures cached by name by getPortrait, so each one goes through the
        /// ContentManager only once.
        /// </summary>
        private Dictionary<string, Texture2D> portraitDict;

        string info = "";
        string info2 = "";
        string info3 = "";
        string[] menuItems = { "Save", "Load", "Exit" };

        string sceneIndex;
        /// <summary>
        /// Working copies of the current scene's lines. Update consumes them: dialogue is removed
        /// line by line and choices are cleared once picked. Because they are copies, the Scene
        /// objects keep their full text for the next LoadCurrentDialogue.
        /// </summary>
        public static List<string> currentDialogue;
        public static List<string> choiceDialogue;
        public static List<string> forkDialogue;

        bool gameEnding;
        /// <summary>
        /// Set once the current scene's attribute change has been applied, so HandleAffection adds
        /// the amount only once per scene; SwitchMap, TriggerLoad and NewGame clear it.
        /// </summary>
        bool AttributeDone { get; set; }
        public static bool BattleInProgress { get; set; }
        public bool RanOnce { get; set; }
        /// <summary>
        /// Ensures the first Update picks music for the start scene; later changes come from
        /// SwitchMap, TriggerLoad and NewGame.
        /// </summary>
        bool musicDeterminedOnce;

        /// <summary>
        /// Holds only the seconds component (0 to 59) of total game time, not the total number of
        /// seconds.
        /// </summary>
        int timer;
        private Random rand;
        Stream stream;
        StreamReader streamReader;
        public ScreenManager manager;
        /// <summary>
        /// Key of the scene to move to. It is set before DetermineFade and read by SwitchMap when
        /// the fader reports SwitchOK.
        /// </summary>
        string next = "";
        Game myGame;
        /// <summary>
        /// Static and created in the constructor, so each new GamePlayScreen replaces the dialogue
        /// manager and fader held here.
        /// </summary>
        public static DialogueManager gameDialogue;
        public static ScreenFader screenFader;
        #endregion

        #region Properties

        public List<string> CurrentDialogue
        {
            get { return currentDialogue; }
        }

        #endregion

        #region Initializations
        /// <summary>
        /// Sets up empty dictionaries and lists and points sceneIndex at the start scene; no
        /// content is loaded until LoadContent.
        /// </summary>
        public GamePlayScreen(Game game, ScreenManager screenManager) : base(game)
        {
            Content = base.Game.Content;
            manager = screenManager;
            screenFader = new ScreenFader(game);
            gameDialogue = new DialogueManager(game);
            myGame = game;
            rand = new Random();
            sceneDict = new Dictionary<string, Scene>();
            portraitDict = new Dictionary<string, Texture2D>();
            RanOnce = false;
            currentDialogue = new List<string>();
            choiceDialogue = new List<string>();
            forkDialogue = new List<string>();
            AttributeDone = false;
            next = "";
            sceneIndex = STARTING_SCENE;
            gameEnding = false;
            // Covers the whole screen so the dimming texture drawn behind the open menu hides the
            // full scene.
            menuRectangle = new Rectangle(0, 0, Game1.Width, Game1.Height);
            musicDeterminedOnce = false;
        }

        /// <summary>
        /// Order matters: the scenes must be parsed before LoadCurrentDialogue looks up the start
        /// scene, and saveLoadFont must be loaded before LoadMenu measures text with it.
        /// </summary>
        protected override void LoadContent()
        {
            parseScenes("normal");
            parseScenes("winning");
            parseScenes("losing");
            screenFader.LoadContent();
            spriteFont = Content.Load<SpriteFont>("Fonts\\damageNumber");
            saveLoadFont = Content.Load<SpriteFont>("Fonts\\switchPartyFont");
            // A 1x1 texture of black at alpha 125 out of 255; Draw stretches it over menuRectangle
            // to dim the scene behind the menu.
            menuTexture = new Texture2D(Game.GraphicsDevice, 1, 1);
            menuTexture.SetData(new[] { new Color(0, 0, 0, 125) });
            LoadMenu();
            gameDialogue.LoadContent();
            LoadCurrentDialogue();
            base.LoadContent();
        }

        private void LoadMenu()
        {

            menu = new MenuComponent(saveLoadFont, 0);
            // Places the three-line text block so that its right and bottom edges meet the screen
            // centre. For example, with a width of 1280 and a text width of 100, X is 640 - 100 =
            // 540.
            Vector2 pos = new Vector2((int)((Game1.Width/2) - (saveLoadFont.MeasureString("Save\nLoad\nExit").X)),(int)((Game1.Height/2) - (saveLoadFont.MeasureString("Save\nLoad\nExit").Y)));
            menu.SetMenuItems(menuItems.ToList<string>());
            menu.SetPostion(pos);
            // The menu starts closed; Update toggles it with G, Y or Start.
            menu.HasFocus = false;
        }

        #endregion

        #region Handling Data
        public MenuComponent Menu
        {
            get { return menu; }
        }


        #endregion


        #region Parse Functions
        /// <summary>
        /// Reads the scene files for one group. "normal" reads 0 to 104, "winning" reads WC0 to WC2
        /// and "losing" reads LC0 to LC2; any other type leaves the count at 0 and reads nothing.
        /// Lines starting with BG:, Portrait:, Next: or Attribute: set one value each, and a later
        /// line replaces an earlier one. Fork and choice lines are gathered as blocks, and every
        /// other line becomes dialogue.
        /// </summary>
        private void parseScenes(string type)
        {
            int scenes = 0;
            string preName = "";
            if(type.Equals("normal"))
            {
                scenes = NORMAL_SCENES;
            }
            else if(type.Equals("losing"))
            {
                scenes = LOSING_SCENES;
                preName = "LC";
            }
            else if(type.Equals("winning"))
            {
                scenes = WINNING_SCENES;
                preName = "WC";
            }
            for (int i = 0; i < scenes; i++)
            {
                // Any exception while opening or reading a file, such as a missing file, is caught
                // below and that index is skipped. sceneDict can therefore lack some keys, and
                // indexing it by a missing key throws KeyNotFoundException.
                try
                {
                    string temp;
                    string sceneProp = "";
                    string sceneBGFile = "";
                    string picFile = "";
                    string sceneAttribute = "";
                    string sceneDialogue = "";
                    string sceneChoice = "";
                    string sceneFork = "";
                    string sceneNext = "";

                    sceneProp = preName + i.ToString();

                    // Builds paths such as "Scenes\\WC1.txt" inside the title container.
                    stream = TitleContainer.OpenStream("Scenes\\" + sceneProp + ".txt");
                    streamReader = new StreamReader(stream);
                    while ((temp = streamReader.ReadLine()) != null)
                    {
                        if (temp.StartsWith("BG:"))
                            sceneBGFile = temp.Replace("BG:", "").Trim();
                        else if (temp.StartsWith("Portrait:"))
                            picFile = temp.Replace("Portrait:", "").Trim();
                        else if (temp.StartsWith("Next:"))
                            sceneNext = temp.Replace("Next:", "").Trim();
                        else if (temp.StartsWith("Attribute:"))
                            sceneAttribute = temp.Replace("Attribute:", "").Trim();
                        else if (temp.Contains("Fork:") || temp.StartsWith(">"))
                        {
                            sceneFork += temp + "\n";
                        }
                        else if (temp.Contains("Choice:") || temp.StartsWith("-"))
                        {
                            sceneChoice += temp + "\n";
                        }
                        else if (temp.Equals(""))
                        {
                            sceneDialogue += "\n";
                        }
                        else
                            sceneDialogue += temp + "\n";
                    }

                    sceneDialogue.Trim();
                    sceneFork.Trim();
                    sceneChoice.Trim();
                    // Splitting on the newline and then dropping blank or whitespace-only pieces
                    // gives one entry per non-blank source line. Blank lines in a file therefore
                    // never reach the dialogue box; the kept entries are not trimmed.
                    List<string> dialogueList = sceneDialogue.Split('\n').ToList();
                    List<string> forkList = sceneFork.Split('\n').ToList();
                    List<string> choiceList = sceneChoice.Split('\n').ToList();
                    List<string> fixListChoice = new List<string>();
                    List<string> fixListFork = new List<string>();
                    List<string> fixListDialogue = new List<string>();

                    foreach (string ditem in dialogueList)
                    {
                        if (ditem.Trim().Equals("") || ditem.Equals("\n"))
                            continue;
                        else
                            fixListDialogue.Add(ditem);
                        
                    }
                    
                    foreach (string fitem in forkList)
                    {
                        if (fitem.Trim().Equals("") || fitem.Equals("\n"))
                            continue;
                        else
                            fixListFork.Add(fitem);
                    }

                    foreach (string citem in choiceList)
                    {
                        if (citem.Trim().Equals("") || citem.Equals("\n"))
                            continue;
                        else
                            fixListChoice.Add(citem);
                    }

                    // The scene is stored under its file name, which is the same key that Next
                    // lines and fork routes use to reach it.
                    Scene scene = new Scene(sceneProp, sceneBGFile, picFile, fixListDialogue, fixListChoice, sceneAttribute, fixListFork, sceneNext);
                    sceneDict.Add(sceneProp, scene);

                    streamReader.Close();
                    stream.Close();

                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Loads the portrait the first time a name is asked for and serves the cached texture
        /// afterwards; Draw calls this every frame.
        /// </summary>
        private Texture2D getPortrait(string portraitName)
        {
            if (!portraitDict.ContainsKey(portraitName))
            {
                portraitDict.Add(portraitName, Content.Load<Texture2D>("Portraits\\" + portraitName));
            }
            return portraitDict[portraitName];
        }

        /// <summary>
        /// Copies the current scene's dialogue, choice and fork lists into the working lists after
        /// emptying them. It throws if sceneIndex is not a key of sceneDict.
        /// </summary>
        private void LoadCurrentDialogue()
        {
            currentDialogue.Clear();
            choiceDialogue.Clear();
            forkDialogue.Clear();
            foreach (string dialogueLine in sceneDict[sceneIndex].Dialogue)
            {
                currentDialogue.Add(dialogueLine);
            }

            foreach(string dialogueLine in sceneDict[sceneIndex].Choice)
            {
                choiceDialogue.Add(dialogueLine);
            }

            foreach (string dialogueLine in sceneDict[sceneIndex].Fork)
            {
                forkDialogue.Add(dialogueLine);
            }
        }
        #endregion

        #region General Functions
        /// <summary>
        /// sceneIndex must change first, because DetermineMusic and LoadCurrentDialogue both read
        /// the scene through it. AttributeDone is cleared so the new scene's attribute change can
        /// apply.
        /// </summary>
        public void SwitchMap(string next)
        {
            sceneIndex = next;
            DetermineMusic();
            LoadCurrentDialogue();
            AttributeDone = false;
            next = "";
        }


        #endregion

        #region Drawing

        /// <summary>
        /// Each frame it picks music on the first call and updates the dialogue, and it keeps the
        /// end sequence running while gameEnding is set. When no fade is running it handles the
        /// menu or advances the story one step, in a fixed order: trial block, dialogue lines,
        /// choices, attribute, fork, End, then Next. Finally it completes a pending switch and
        /// updates the fader.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (!musicDeterminedOnce)
                DetermineMusic();
            musicDeterminedOnce = true;

            gameDialogue.Update(gameTime);

            // EndGame is called every frame while gameEnding is set, until the fade finishes and
            // the screen changes.
            if (gameEnding)
                EndGame();
            if (!gameDialogue.DrawDialogue && !screenFader.IsFadeOut && !screenFader.IsFadeSpecial && !screenFader.IsFadeIn)
            {
                if (InputManager.KeyReleased(Keys.G) || InputManager.ButtonReleased(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.Y))
                {
                }
                if (InputManager.KeyReleased(Keys.Z))
                {
                }

                if (InputManager.KeyReleased(Keys.X))
                {
                }

                if (InputManager.KeyDown(Keys.Up) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.DPadUp) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.LeftThumbstickUp))
                {
                }
                if (InputManager.KeyDown(Keys.Down) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.DPadDown) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.LeftThumbstickDown))
                {
                }
                if (InputManager.KeyDown(Keys.Left) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.DPadLeft) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.LeftThumbstickLeft))
                {
                }
                if (InputManager.KeyDown(Keys.Right) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.DPadRight) || InputManager.ButtonDown(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.LeftThumbstickRight))
                {
                }
            }

            // Menu input and story progress are handled only while no fade is running; during a
            // fade the else branch keeps the menu closed.
            if (!screenFader.IsFadeOut && !screenFader.IsFadeSpecial && !screenFader.IsFadeIn)
            {

                // Opening the menu sets UpdateLock on the dialogue manager; closing it clears the
                // lock and plays the back sound.
                if (InputManager.KeyReleased(Keys.G) || InputManager.ButtonReleased(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.Y) || InputManager.ButtonReleased(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.Start))
                {
                    menu.HasFocus = !menu.HasFocus;
                    if (!menu.HasFocus)
                    {
                        Game1.audioManager.PlayBackSound();
                        gameDialogue.UpdateLock = false;
                    }
                    else
                        gameDialogue.UpdateLock = true;
                }

                if (menu.HasFocus)
                {
                    menu.Update();
                    if (InputManager.KeyReleased(Keys.Enter) || InputManager.ButtonReleased(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), Buttons.A))
                    {
                        // Selected indexes follow menuItems: 0 Save, 1 Load, 2 Exit. Save and Load
                        // set the same save/load screen flags, except that SaveContext is true
                        // only for Save.
                        if (menu.SelectedIndex == 0)
                        {
                            GameRef.saveLoadScreen.ClearFlag = true;
                            GameRef.saveLoadScreen.SaveContext = true;
                            Game1.audioManager.PlaySelectSound();
                            GameRef.saveLoadScreen.StartScreenContext = false;
                            GameRef.gamePlayScreen.manager.ChangeScreens(GameRef.saveLoadScreen);
                        }
                        else if (menu.SelectedIndex == 1)
                        {
                            // In trial mode Load only plays the buzz sound and stays on this
                            // screen.
                            if (Guide.IsTrialMode)
                            {
                                Game1.audioManager.PlayBuzzSound();
                            }
                            else
                            {
                                GameRef.saveLoadScreen.ClearFlag = true;
                                GameRef.saveLoadScreen.SaveContext = false;
                                Game1.audioManager.PlaySelectSound();
                                GameRef.saveLoadScreen.StartScreenContext = false;
                                GameRef.gamePlayScreen.manager.ChangeScreens(GameRef.saveLoadScreen);
                            }
                        }
                        else if (menu.SelectedIndex == 2)
                        {
                            GameRef.Exit();
                        }
                    }
                }
                else
                    if (sceneIndex.Equals("43") && Guide.IsTrialMode)
                    {
                        gameDialogue.ShowTextDialogue("BUY THE FULL VERSION TO CONTINUE PAST THIS POINT! Press Y or B to access menu.", false);

                    }
                    else if (currentDialogue.Count != 0)
                    {
                        // The first line is removed only when ShowTextDialogue returns true; until
                        // then the same line is passed again each frame.
                        if (gameDialogue.ShowTextDialogue(currentDialogue.First(), false))
                            currentDialogue.RemoveAt(0);

                    }
                    else if (choiceDialogue.Count != 0)
                    {
                        // An empty result means no choice has been made yet. A non-empty one is
                        // the target scene key, and clearing the choices stops the prompt from
                        // showing again during the fade.
                        next = gameDialogue.ShowChoiceDialogue(choiceDialogue);
                        if (!next.Equals(""))
                        {
                            choiceDialogue.Clear();
                            DetermineFade(next);

                        }
                    }
                    else if (!sceneDict[sceneIndex].Attribute.Equals(""))
                    {
                        if (!AttributeDone)
                        {
                            HandleAffection();
                        }
                    }
                    else if (forkDialogue.Count != 0)
                    {
                        HandleFork();
                    }
                    else if (sceneDict[sceneIndex].Next.Equals("End"))
                    {
                        gameEnding = true;
                    }
                    else if (sceneDict.ContainsKey(sceneDict[sceneIndex].Next))
                    {
                        next = sceneDict[sceneIndex].Next;
                        DetermineFade(next);
                    }
            }
            else
                menu.HasFocus = false;

            
            timer = gameTime.TotalGameTime.Seconds;
            // The fader sets SwitchOK during a fade out; SwitchMap then moves to the pending next
            // scene before the fader is updated this frame.
            if (screenFader.SwitchOK)
                SwitchMap(next);

            screenFader.Update();

            base.Update(gameTime);           

        }

        /// <summary>
        /// Reads the scene's own fork list rather than forkDialogue. Fork[0] holds an amount as its
        /// first token and "Fork:" plus an attribute name as its last; Fork[1] and Fork[2] are
        /// routes marked with "&gt;". For example, "5 Fork:AffectionMina", "&gt;20" and "&gt;21"
        /// lead to "20" when AffectionMina is 5 or more and to "21" otherwise. An attribute name
        /// outside the cases leaves the target empty.
        /// </summary>
        private void HandleFork()
        {
            int amt = int.Parse((sceneDict[sceneIndex].Fork[0].Trim()).Split(' ').First());
            string att = (sceneDict[sceneIndex].Fork[0].Trim()).Split(' ').Last().Replace("Fork:","");
            string route1 = sceneDict[sceneIndex].Fork[1].Replace(">","").Trim();
            string route2 = sceneDict[sceneIndex].Fork[2].Replace(">","").Trim();
            string newNext="";
            switch (att)
            {
                case "MinaArt":
                    newNext = compareAmounts(GameRef.gameInfo.MinaArt, amt, route1, route2);
                    break;
                case "MinaProgram":
                    newNext = compareAmounts(GameRef.gameInfo.MinaProgram, amt, route1, route2);
                    break;
                case "TopGame":
                    newNext = compareAmounts(GameRef.gameInfo.TopGame, amt, route1, route2);
                    break;
                case "PervGame":
                    newNext = compareAmounts(GameRef.gameInfo.PervGame, amt, route1, route2);
                    break;
                case "AffectionMina":
                    newNext = compareAmounts(GameRef.gameInfo.AffectionMina, amt, route1, route2);
                    break;
                case "AffectionSophie":
                    newNext = compareAmounts(GameRef.gameInfo.AffectionSophie, amt, route1, route2);
                    break;
                case "AffectionJinie":
                    newNext = compareAmounts(GameRef.gameInfo.AffectionJinie, amt, route1, route2);
                    break;
            }
            next = newNext;
            DetermineFade(next);

        }

        /// <summary>
        /// The comparison is inclusive, so a stat equal to the amount takes route1: with attribute
        /// 5 and amount 5 the result is route1.
        /// </summary>
        private string compareAmounts(int attribute, int amount, string route1, string route2)
        {
            if (attribute >= amount)
                return route1;
            else return route2;
        }

        /// <summary>
        /// The Attribute line is "&lt;amount&gt; &lt;name&gt;", and int.Parse accepts a sign, so
        /// "-2 TopGame" lowers TopGame by 2. A name outside the cases changes no stat, but the
        /// scene is still marked done and moves on to its Next scene.
        /// </summary>
        private void HandleAffection()
        {
            int amt = int.Parse((sceneDict[sceneIndex].Attribute.Trim()).Split(' ').First());
            switch ((sceneDict[sceneIndex].Attribute.Trim()).Split(' ').Last())
            {
                case "MinaArt":
                    GameRef.gameInfo.MinaArt += amt;
                    break;
                case "MinaProgram":
                    GameRef.gameInfo.MinaProgram += amt;
                    break;
                case "TopGame":
                    GameRef.gameInfo.TopGame += amt;
                    break;
                case "PervGame":
                    GameRef.gameInfo.PervGame += amt;
                    break;
                case "AffectionMina":
                    GameRef.gameInfo.AffectionMina += amt;
                    break;
                case "AffectionSophie":
                    GameRef.gameInfo.AffectionSophie += amt;
                    break;
                case "AffectionJinie":
                    GameRef.gameInfo.AffectionJinie += amt;
                    break;
            }
            AttributeDone = true;
            next = sceneDict[sceneIndex].Next;
            DetermineFade(next);
        }

        /// <summary>
        /// Compares the target and current backgrounds. A different background starts a fade out,
        /// and the switch happens later through SwitchOK in Update; the same background switches at
        /// once. The immediate switch uses the next field, which every caller has set to the same
        /// value as key.
        /// </summary>
        private void DetermineFade(string key)
        {
            if(!sceneDict[key].BG.Equals(sceneDict[sceneIndex].BG))
                screenFader.IsFadeOut = true;
            else
                SwitchMap(next);
        }

        /// <summary>
        /// Plays the track of the first group that lists the current background; for example,
        /// "Library" selects "X01InGame". A background that no group lists fades the music out
        /// instead.
        /// </summary>
        public void DetermineMusic()
        {
            string curBG = sceneDict[sceneIndex].BG;

            string[] Memories = { "MyRoom", "Road", "BadArt" };
            string[] X01InGame = { "Classroom", "Library" };
            string[] AmongFriends = { "Hallway", "SophieRoom" };
            string[] A3PianoTheme = { "Aquarium", "SophieHouse", "Cakes", "CakeShop" };
            string[] GunmachanGambol = { "Cafe", "OutsideSchool", "Track" };
            string[] ActionTrack = { "Concert" };
            string[] RedCurtain = { "Clouds", "SchoolOverview", "HotelRoom", "SophieHouseLC" };
            string[] Winter = { "MyRoomNight" };

            if (Memories.Contains(curBG))
            {
                Game1.audioManager.PlayMapSwitch("Memories");
            }
            else if (X01InGame.Contains(curBG))
            {
                Game1.audioManager.PlayMapSwitch("X01InGame");
            }
            else if (AmongFriends.Contains(curBG))
            {
                Game1.audioManager.PlayMapSwitch("AmongFriends");
            }
            else if (A3PianoTheme.Contains(curBG))
            {
                Game1.audioManager.PlayMapSwitch("A3PianoTheme");
            }
            else if (GunmachanGambol.Contains(curBG))
            {
                Game1.audioManager.PlayMapSwitch("GunmachanGambol");
            }
            else if (ActionTrack.Contains(curBG))
            {
                Game1.audioManager.PlayMapSwitch("actionTrack_0");
            }
            else if (RedCurtain.Contains(curBG))
            {
                Game1.audioManager.PlayMapSwitch("Red Curtain");
            }
            else if (Winter.Contains(curBG))
            {
                Game1.audioManager.PlayMapSwitch("Winter");
            }
            else
            {
                Game1.audioManager.IsFadeOut = true;
            }
        }
        /// <summary>
        /// Runs every frame while gameEnding is set. It fades the music, starts the screen fade
        /// once, and changes to the end screen only after TransitionValue reaches 255, clearing
        /// gameEnding so this runs no more.
        /// </summary>
        private void EndGame()
        {
            Game1.audioManager.IsFadeOut = true;
            if (!screenFader.IsFadeScreen)
                screenFader.IsFadeScreen = true;
            if (screenFader.TransitionValue >= 255)
            {
                gameEnding = false;
                EndOfGameScreen.screenFader.FadeMeIn();
                manager.ChangeScreens(GameRef.endOfGameScreen);
            }
        }

        /// <summary>
        /// Layers back to front: background, portrait unless its name is "None", dialogue, then the
        /// dimming texture and menu when open. The fader is drawn last so a fade covers everything.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            GameRef.getBG(sceneDict[this.sceneIndex].BG).Draw(Game1.spriteBatch);
            if (!sceneDict[this.sceneIndex].Portrait.Equals("None"))
            {
                Game1.spriteBatch.Draw(getPortrait(sceneDict[this.sceneIndex].Portrait), Vector2.Zero, Color.White);

            }
            gameDialogue.Draw(Game1.spriteBatch);

            if (menu.HasFocus)
            {
                Game1.spriteBatch.Draw(menuTexture, menuRectangle, Color.White);
                menu.Draw(Game1.spriteBatch, spriteFont.LineSpacing, true); 
            }

            screenFader.Draw();

            base.Draw(gameTime);
        }
        #endregion

        #region Saving/Loading

        /// <summary>
        /// Writes twelve lines: game time in invariant culture, hero name, background, scene id,
        /// the seven stats, and the background again. TriggerLoad reads them back in that order. It
        /// returns true when the device was ready and SaveAsync was called, and false when the
        /// device was not ready or an InvalidOperationException was caught.
        /// </summary>
        public bool TriggerSave(int index)
        {
            try
            {

                if (Global.SaveDevice.IsReady)
                {
                    Global.SaveDevice.SaveAsync(Global.containerName,
                        Global.slotList[index], stream =>
                        {
                            using (StreamWriter sw = new StreamWriter(stream))
                            {
                                sw.WriteLine(GameRef.gameInfo.GameTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                sw.WriteLine(HERO_NAME);
                                sw.WriteLine(sceneDict[sceneIndex].BG);
                                sw.WriteLine(sceneIndex);
                                sw.WriteLine(GameRef.gameInfo.MinaArt);
                                sw.WriteLine(GameRef.gameInfo.MinaProgram);
                                sw.WriteLine(GameRef.gameInfo.TopGame);
                                sw.WriteLine(GameRef.gameInfo.PervGame);
                                sw.WriteLine(GameRef.gameInfo.AffectionMina);
                                sw.WriteLine(GameRef.gameInfo.AffectionSophie);
                                sw.WriteLine(GameRef.gameInfo.AffectionJinie);
                                sw.WriteLine(sceneDict[sceneIndex].BG);
                            }
                        });
                    return true;
                }
            }
            catch (InvalidOperationException)
            {

            }
            return false;
        }

        /// <summary>
        /// Reads lines in the order TriggerSave writes them. The third line (background) is
        /// skipped, and the trailing background line is never read. sceneIndex is set before
        /// LoadCurrentDialogue and DetermineMusic, which both read it. The per-scene flags,
        /// dialogue and menu are then reset so play resumes at the start of the saved scene. Only
        /// InvalidOperationException is caught here.
        /// </summary>
        public bool TriggerLoad(int index)
        {
            try
            {
                if (Global.SaveDevice.FileExists(Global.containerName,
                        Global.slotList[index]))
                {
                    Global.SaveDevice.Load(Global.containerName,
                        Global.slotList[index], delegate(Stream stream)
                        {
                            using (StreamReader sr = new StreamReader(stream))
                            {
                                LoadGameTimeFromSave(sr.ReadLine());
                                HERO_NAME = sr.ReadLine();
                                sr.ReadLine();
                                sceneIndex = sr.ReadLine();
                                GameRef.gameInfo.MinaArt = int.Parse(sr.ReadLine());
                                GameRef.gameInfo.MinaProgram = int.Parse(sr.ReadLine());
                                GameRef.gameInfo.TopGame = int.Parse(sr.ReadLine());
                                GameRef.gameInfo.PervGame = int.Parse(sr.ReadLine());
                                GameRef.gameInfo.AffectionMina = int.Parse(sr.ReadLine());
                                GameRef.gameInfo.AffectionSophie = int.Parse(sr.ReadLine());
                                GameRef.gameInfo.AffectionJinie = int.Parse(sr.ReadLine());
                                LoadCurrentDialogue();
                                AttributeDone = false;
                                gameEnding = false;
                                next = "";
                                menu.HasFocus = false;
                                gameDialogue.Reset();
                                menu.SelectedIndex = 0;

                                DetermineMusic();
                            }
                        }
                        );
                    return true;
                }
            }
            catch (InvalidOperationException)
            {

            }
            return false;
        }


        /// <summary>
        /// Returns to the start scene with every stat at zero and the play-time stopwatch restarted
        /// from zero. The save/load menu selection is reset only when that menu exists.
        /// </summary>
        public void NewGame()
        {
            if(GameRef.saveLoadScreen.Menu!=null)
                GameRef.saveLoadScreen.Menu.SelectedIndex = 0;
            GameRef.gameInfo.GameTime = 0;
            GameRef.gameInfo.PreviousTime = 0;
            GameRef.gameInfo.watch.Stop();
            GameRef.gameInfo.watch.Reset();
            GameRef.gameInfo.watch.Start();
            GameRef.gameInfo.MinaArt = 0;
            GameRef.gameInfo.MinaProgram = 0;
            GameRef.gameInfo.TopGame = 0;
            GameRef.gameInfo.PervGame = 0;
            GameRef.gameInfo.AffectionMina = 0;
            GameRef.gameInfo.AffectionSophie = 0;
            GameRef.gameInfo.AffectionJinie = 0;
            gameDialogue.Reset();
            sceneIndex = STARTING_SCENE;
            LoadCurrentDialogue();
            AttributeDone = false;
            gameEnding = false;
            next = "";
            DetermineMusic();
        }

        /// <summary>
        /// Restarts the stopwatch from zero and keeps the saved time as PreviousTime. Parsing with
        /// the invariant culture matches how TriggerSave wrote it, so "123.5" reads the same
        /// whatever the local decimal separator.
        /// </summary>
        public void LoadGameTimeFromSave(string info)
        {
            GameRef.gameInfo.watch.Stop();
            GameRef.gameInfo.watch.Reset();
            GameRef.gameInfo.watch.Start();
            GameRef.gameInfo.PreviousTime = double.Parse(info,System.Globalization.CultureInfo.InvariantCulture);

        }
        #endregion
    }
}
