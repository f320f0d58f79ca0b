/*
 * Drives one shared Game1 through real frames, pressing keys by editing MonoGame's private
 * keyboard list and reading private fields by reflection, to check scene order, stat-based forks,
 * music changes, the trial cutoff and saving and loading. Press holds a key for a single frame,
 * then idles long enough for fades to end. Because the game and the key list are static, state
 * carries over between tests, so each test first calls NewGame to reset the screen, menu and
 * stats.
 */
using System.Reflection;
using EasyStorage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using test;
using test.GameScreens;
using Xunit;

namespace testGameScreens.Tests;

// One Game1 for every test (a disposed Game leaves later ones without audio), driven frame by
// frame; keys go into the list MonoGame's keyboard state is read from.
public class GameTests
{
    static readonly Game1 game = new Game1();
    static readonly List<Keys> keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;
    static GamePlayScreen Play => game.gamePlayScreen;
    /// <summary>
    /// sceneIndex is a string, so scenes compare as text such as "0" or "WC0".
    /// </summary>
    static string Scene => (string)Field(Play, "sceneIndex");
    /// <summary>
    /// Null once no music track is playing, as on the end screen.
    /// </summary>
    static string Track => (string)Field(Game1.audioManager, "currentTrack");

    static object Field(object owner, string name) =>
        owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(owner)!;

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            game.RunOneFrame();
    }

    /// <summary>
    /// The key is up before and after its single held frame, so each press is a fresh transition
    /// even when the same key repeats.
    /// </summary>
    static void Press(params Keys[] sequence)
    {
        foreach (Keys key in sequence)
        {
            keys.Add(key);
            Frames(1);
            keys.Remove(key);
            Frames(60); // long enough for any fade to finish
        }
    }

    static void NewGame()
    {
        // Runs one frame before the reset so the game has been updated at least once.
        Frames(1);
        GamePlayScreen.screenFader.FadeMeIn();
        Play.NewGame();
        Play.manager.ChangeScreens(Play);
        // Clears menu focus and selection that an earlier test may have left behind.
        Play.Menu.HasFocus = false;
        Play.Menu.SelectedIndex = 0;
        Frames(60);
    }

    [Fact]
    public void StartsOnSceneZeroAndCountsPlayTime()
    {
        NewGame();
        Assert.Equal("0", Scene);
        Assert.Equal("Another school day. My alarm rings far too early.", Play.CurrentDialogue.First());
        Assert.True(GamePlayScreen.gameDialogue.DrawDialogue);
        Assert.Equal("Memories", Track);
        double before = game.gameInfo.GameTime;
        // Waiting 50 ms before one frame must move GameTime by at least 0.05, showing it follows
        // elapsed real time in seconds.
        Thread.Sleep(50);
        Frames(1);
        Assert.True(game.gameInfo.GameTime >= before + 0.05);
    }

    [Fact]
    public void ChoiceAttributeForkAndEndThenNewGame()
    {
        NewGame();
        Press(Keys.Enter);
        Assert.Equal("0", Scene);
        Press(Keys.Enter);
        Assert.Equal("1", Scene);
        Assert.Equal("X01InGame", Track);
        // Kept to show later that moving from scene 2 to scene 4 leaves the same music object in
        // place.
        object music = Field(Game1.audioManager, "music");
        Press(Keys.Z);
        Assert.Equal(4, GamePlayScreen.choiceDialogue.Count); // the question and three options
        // Only two frames run here instead of Press, so the scene is checked before any fade could
        // have time to run.
        keys.Add(Keys.Enter);
        Frames(1);
        keys.Remove(Keys.Enter);
        Frames(1);
        // Same background: no fade, the scene switches at once.
        Assert.Equal("2", Scene);
        Assert.False(GamePlayScreen.screenFader.IsFadeOut);
        Press(Keys.Enter);
        Assert.Equal(30, game.gameInfo.AffectionMina);
        Assert.Equal("4", Scene);
        Assert.Same(music, Field(Game1.audioManager, "music"));
        Press(Keys.Enter);
        // 30 against a threshold of 30 takes the first route.
        Assert.Equal("WC0", Scene);
        Assert.Equal("GunmachanGambol", Track);
        Press(Keys.Enter);
        // Extra frames let the switch to the end screen complete.
        Frames(60);
        Assert.Contains(game.endOfGameScreen, game.Components);
        Assert.Null(Track);
        Press(Keys.Enter);
        Assert.Contains(Play, game.Components);
        Assert.Equal("0", Scene);
        Assert.Equal(0, game.gameInfo.AffectionMina);
        // The new game restarted the play-time count, so it is below two seconds.
        Assert.True(game.gameInfo.GameTime < 2);
    }

    [Fact]
    public void LowStatForkTakesSecondRouteAndUnlistedBackgroundFadesMusic()
    {
        NewGame();
        // Down moves the choice to its second option, which leads to scene 3 instead of 2.
        Press(Keys.Enter, Keys.Enter, Keys.Enter, Keys.Down, Keys.Enter);
        Assert.Equal("3", Scene);
        Press(Keys.Enter);
        Assert.Equal(5, game.gameInfo.MinaProgram);
        Assert.Equal("4", Scene);
        Press(Keys.Enter);
        Assert.Equal("LC0", Scene);
        // Extra frames let the music fade out completely.
        Frames(60);
        Assert.Null(Track);
    }

    [Fact]
    public void TrialStopsAtSceneFortyThreeAndRefusesLoadWhileTheMenuPauses()
    {
        NewGame();
        // Up from the first option picks the choice that leads to scene 43.
        Press(Keys.Enter, Keys.Enter, Keys.Enter, Keys.Up, Keys.Enter);
        Assert.Equal("43", Scene);
        // Two more confirmations leave the scene at 43, where the trial stops.
        Press(Keys.Enter, Keys.Enter);
        Assert.Equal("43", Scene);
        Assert.Equal("I walk home alone along the road.", Play.CurrentDialogue.Single());
        // G opens the pause menu; Down then Enter picks its second entry, load, which trial mode
        // refuses, so gameplay stays active.
        Press(Keys.G);
        Assert.True(Play.Menu.HasFocus);
        Press(Keys.Down, Keys.Enter);
        Assert.Contains(Play, game.Components);
        Press(Keys.G);
        Assert.False(Play.Menu.HasFocus);
    }

    [Fact]
    public void SaveThenLoadInTheFullVersionRestoresSceneStatsAndPlayTime()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        NewGame();
        Press(Keys.Enter, Keys.Enter, Keys.Enter, Keys.Enter, Keys.Enter);
        Assert.Equal("4", Scene);
        // The first menu entry opens the save screen.
        Press(Keys.G, Keys.Enter);
        Assert.Contains(game.saveLoadScreen, game.Components);
        // A file path used as the save folder cannot hold the container directory.
        Global.SaveDevice = new SaveDevice(Path.GetTempFileName()); // storage that can't be written
        Press(Keys.Enter);
        Assert.Contains(game.saveLoadScreen, game.Components); // the save failed: buzz, stay
        Global.SaveDevice = new SaveDevice(folder);
        // Down moves to the second slot, so the save goes to slotList[1].
        Press(Keys.Down, Keys.Enter);
        string[] save = File.ReadAllLines(Path.Combine(folder, Global.containerName, Global.slotList[1]));
        // The first line holds the play time and is checked separately; the remaining lines are
        // compared in order.
        Assert.Equal(new[] { "Harry", "Library", "4", "0", "0", "0", "0", "30", "0", "0", "Library" }, save.Skip(1));
        double savedTime = double.Parse(save[0], System.Globalization.CultureInfo.InvariantCulture);
        Assert.Contains(Play, game.Components);

        NewGame();
        // Leaving trial mode allows loading; the finally block restores trial mode for later tests
        // that share the game.
        Guide.IsTrialMode = false;
        try
        {
            // G, Down, Enter opens the load screen, and the last Enter tries slot 0, which holds
            // no save.
            Press(Keys.G, Keys.Down, Keys.Enter, Keys.Enter);
            Assert.Contains(game.saveLoadScreen, game.Components); // slot 1 is empty: buzz, stay
            Press(Keys.Down, Keys.Enter);
        }
        finally
        {
            Guide.IsTrialMode = true;
        }
        Assert.Contains(Play, game.Components);
        Assert.Equal("4", Scene);
        Assert.Equal(30, game.gameInfo.AffectionMina);
        // Loading restores the saved play time as PreviousTime, and GameTime continues from it, so
        // it is never below the saved value.
        Assert.Equal(savedTime, game.gameInfo.PreviousTime);
        Assert.True(game.gameInfo.GameTime >= savedTime);
        Assert.False(Play.Menu.HasFocus);
    }
}
