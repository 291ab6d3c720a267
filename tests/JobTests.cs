/*
 * Plays the game's jobs through Play's commands and checks the objects, configuration, sounds and
 * PlayerPrefs they leave. The engine keeps static state, so the tests run one at a time, and each
 * one starts from Boot at level 1. Helpers read private serialized fields by reflection, capture
 * console output to count ads and messages, and drive a controller by hand with half-second
 * frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Calvolor;
using calvolor.services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game, played through the start's scenes and commands, then the rules
// those jobs rest on.
public class JobTests
{
    public JobTests() => Play.Boot();

    private static ConfigurationService Config => ServiceManager.GetInstance().GetService<ConfigurationService>();
    private static Controller Swipes => ControllerManager.Instance.GetDefault();
    private static Rigidbody Doll => Play.Doll.GetComponent<Rigidbody>();
    /// <summary>
    /// Null while the result screen is hidden.
    /// </summary>
    private static string Shown => Play.Result.gameObject.activeSelf ? Play.State.GetComponent<Text>().text : null;

    private static void Commands(params string[] lines) => lines.ToList().ForEach(Play.Command);

    // A serialized field, as the scene set it.
    private static T Field<T>(object component, string name) =>
        (T)component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(component);

    /// <summary>
    /// Output and error go to one writer and are put back in finally, even when run throws.
    /// </summary>
    private static string Printed(Action run)
    {
        StringWriter printed = new StringWriter();
        TextWriter output = Console.Out, error = Console.Error;
        Console.SetOut(printed);
        Console.SetError(printed);
        try { run(); }
        finally { Console.SetOut(output); Console.SetError(error); }
        return printed.ToString();
    }

    /// <summary>
    /// n ad lines split the text into n + 1 pieces.
    /// </summary>
    private static int Ads(params string[] lines) => Printed(() => Commands(lines)).Split("an ad was shown").Length - 1;

    // A frame of 0.5 s in which the controller reads the keys given for it.
    private static void KeyFrame(Controller keys, HashSet<KeyCode> state, params KeyCode[] pressed)
    {
        // The frame runs first and clears Down and Up. The keys are then set, and Execute reads
        // them with a deltaTime of 0.5. A frame does not clear Held, so the tests empty it by
        // hand.
        Engine.RunFrame(0.5f);
        state.UnionWith(pressed);
        keys.Execute();
    }

    [Fact]
    public void SwipeFlingsTheDollAndTheLevelIsLostThreeSecondsLater()
    {
        Assert.False(Play.Doll.gameObject.activeSelf);
        Play.Command("swipe 100 100 500 800");
        Assert.Equal(new Vector3(25, 25, 0), Doll.velocity);
        Assert.True(Play.Doll.gameObject.activeSelf);
        Assert.True(Play.Sounds.isPlaying);
        Assert.Equal("fling", Play.Sounds.clip.name);
        // Counting the swipe's two frames, the result is still hidden after 147 frames (2.94 s)
        // and shows the loss by 152 frames (3.04 s).
        Play.Command("wait 2.9");
        Assert.Null(Shown);
        Play.Command("wait 0.1");
        Assert.Equal("Level Failed", Shown);
    }

    [Fact]
    public void OneFlingPerScene()
    {
        Play.Command("swipe 100 100 500 100");
        Assert.Equal(new Vector3(25, 0, 0), Doll.velocity);
        // Re-arming lets the controller read a new swipe, but the doll keeps the velocity from the
        // first fling.
        Swipes.StartAction();
        Play.Command("swipe 100 100 900 800");
        Assert.True(Swipes.IsMoved);
        Assert.Equal(new Vector3(25, 0, 0), Doll.velocity);
    }

    [Fact]
    public void SwipeGivesItsMoveOverTheScreenOncePerActivation()
    {
        Play.Command("swipe 600 1500 200 800");
        Assert.Equal(new Vector2(-0.5f, -0.5f), Swipes.MoveDir);
        // Without StartAction, a second swipe leaves the move as it was.
        Play.Command("swipe 100 100 900 800");
        Assert.Equal(new Vector2(-0.5f, -0.5f), Swipes.MoveDir);
    }

    [Fact]
    public void SwipeIsHeldWithinOneBothWaysAndTwoFingerFramesAreIgnored()
    {
        Play.Command("swipe 950 1950 0 0");
        Assert.Equal(new Vector2(-1, -1), Swipes.MoveDir);
        Swipes.StartAction();
        Play.Command("swipe 0 0 1000 2000");
        Assert.Equal(new Vector2(1, 1), Swipes.MoveDir);

        Swipes.StartAction();
        Input.Touches.Add(new Touch { phase = TouchPhase.Began });
        Play.Step(1);
        // This frame has two touches, so the Ended touch at (400, 700) is ignored and the move
        // stays (1, 1).
        Input.Touches.Add(new Touch { phase = TouchPhase.Ended, position = new Vector2(400, 700) });
        Input.Touches.Add(new Touch { fingerId = 1, phase = TouchPhase.Began });
        Play.Step(1);
        Assert.Equal(new Vector2(1, 1), Swipes.MoveDir);
    }

    [Fact]
    public void HeldKeyChargesAndTheReleaseFiresOnce()
    {
        Controller keys = ControllerManager.Instance.GetController(ControllerManager.MouseKeyboard);
        keys.StartAction();
        // Press, one held frame, then release: only the release fires, with a y of 0.6.
        KeyFrame(keys, Input.Down, KeyCode.W);
        KeyFrame(keys, Input.Held, KeyCode.W);
        Assert.False(keys.IsMoved);
        Input.Held.Clear();
        KeyFrame(keys, Input.Up, KeyCode.W);
        Assert.True(keys.IsMoved);
        Assert.Equal(0.6f, keys.MoveDir.y, 4);
        Vector2 fired = keys.MoveDir;
        KeyFrame(keys, Input.Down, KeyCode.D);
        KeyFrame(keys, Input.Up, KeyCode.D);
        Assert.Equal(fired, keys.MoveDir);
    }

    [Fact]
    public void KeyChargeIsCappedAZeroChargeNeverFiresAndClearResetsAll()
    {
        Controller keys = ControllerManager.Instance.GetController(ControllerManager.MouseKeyboard);
        keys.StartAction();
        // Pressing A and D together gives no charge, so the release does not fire.
        KeyFrame(keys, Input.Down, KeyCode.A, KeyCode.D);
        KeyFrame(keys, Input.Up, KeyCode.A, KeyCode.D);
        Assert.False(keys.IsMoved);

        // After Clear the controller is disarmed, so a W press does not fire.
        keys.Clear();
        KeyFrame(keys, Input.Down, KeyCode.W);
        KeyFrame(keys, Input.Up, KeyCode.W);
        Assert.False(keys.IsMoved);

        keys.StartAction();
        // Five more held frames of W and A still give only (-1, 1).
        KeyFrame(keys, Input.Down, KeyCode.W, KeyCode.A);
        for (int i = 0; i < 5; i++)
            KeyFrame(keys, Input.Held, KeyCode.W, KeyCode.A);
        Input.Held.Clear();
        KeyFrame(keys, Input.Up, KeyCode.W, KeyCode.A);
        Assert.Equal(new Vector2(-1, 1), keys.MoveDir);
        keys.Clear();
        Assert.False(keys.IsMoved);
        Assert.Equal(Vector2.zero, keys.MoveDir);
    }

    [Fact]
    public void FirstControllerManagerSurvivesAndKeepsTheFirstControllerOfAKey()
    {
        ControllerManager first = ControllerManager.Instance;
        Controller swipes = first.GetController(ControllerManager.Swipes);
        Assert.IsType<SwipeController>(swipes);
        Assert.Same(swipes, first.GetDefault());
        Assert.IsType<MouseKeyboard>(first.GetController(ControllerManager.MouseKeyboard));
        Assert.IsType<JoystickController>(first.GetController(ControllerManager.Joystick));

        Play.Command("again");
        // The object is active, so the new manager wakes at once, finds the first one, destroys
        // itself and reads as false.
        Assert.False(new GameObject("ControllerManager").AddComponent<ControllerManager>());
        Assert.Same(first, ControllerManager.Instance);
        // A key already present keeps its first controller, while a new key is added.
        first.AddController(ControllerManager.Swipes, new JoystickController());
        Assert.Same(swipes, first.GetController(ControllerManager.Swipes));
        Controller pad = new JoystickController();
        first.AddController("PAD", pad);
        Assert.Same(pad, first.GetController("PAD"));
    }

    [Fact]
    public void OnlyThePlayerPicksUpAStar()
    {
        int fired = 0;
        Field<UnityEvent>(Play.Stars[0], "_onBonus").AddListener(() => fired++);
        Play.Stars[0].gameObject.SendMessage("OnTriggerEnter", new GameObject("Rock").AddComponent<Collider>());
        Assert.Equal(0, Play.Bonuses.CurrentStars);
        Assert.True(Play.Stars[0].gameObject.activeSelf);

        Play.Command("star 1");
        Assert.Equal(1, Play.Bonuses.CurrentStars);
        Assert.False(Play.Stars[0].gameObject.activeSelf);
        Assert.Equal(1, fired);
    }

    [Fact]
    public void EachStarPartCountsOnceAndTheThirdAddsAStar()
    {
        // The repeated part 2 counts nothing because that part is now inactive.
        Commands("part 1", "part 2", "part 2");
        Assert.Equal(0, Play.Bonuses.CurrentStars);
        Assert.False(Play.Parts[1].gameObject.activeSelf);
        Play.Command("part 3");
        Assert.Equal(1, Play.Bonuses.CurrentStars);
    }

    [Fact]
    public void StarsStopAtThreeAndTheRatingIsSaved()
    {
        Commands("star 1", "star 2", "star 3", "part 1", "part 2", "part 3");
        Assert.Equal(3, Play.Bonuses.CurrentStars);
        Play.Bonuses.UpdateDate();
        // Level 1 becomes Complited3, the closed level 2 is opened, and level 3 stays Closed.
        Assert.Equal(new[] { LevelStatus.Complited3, LevelStatus.Opened, LevelStatus.Closed }, Config.LevelStatusesCtl.Take(3));
        Commands("again", "star 1");
        Play.Bonuses.UpdateDate();
        Assert.Equal(LevelStatus.Complited3, Config.LevelStatusesCtl[0]);
    }

    [Fact]
    public void UpdateDateOpensOnlyAClosedNextLevelAndNeedsAServiceManager()
    {
        // Set beforehand to show that only a closed next level gets opened.
        Config.LevelStatusesCtl[2] = LevelStatus.Complited3;
        Commands("next", "star 1");
        Play.Bonuses.UpdateDate();
        Assert.Equal(new[] { LevelStatus.Complited1, LevelStatus.Complited3 }, Config.LevelStatusesCtl.Skip(1).Take(2));
        Play.Command("star 2");
        Play.Bonuses.UpdateDate();
        Assert.Equal(LevelStatus.Complited2, Config.LevelStatusesCtl[1]);

        HUD.Instance.LoadLevel(8);
        Play.Command("star 1");
        Play.Bonuses.UpdateDate();
        Assert.Equal(LevelStatus.Complited1, Config.LevelStatusesCtl[7]);

        ConfigurationService config = Config;
        // Once the ServiceManager is destroyed, UpdateDate prints its message and the
        // ConfigurationService held here stays unchanged.
        UnityEngine.Object.DestroyImmediate(ServiceManager.GetInstance().gameObject);
        Play.Command("star 2");
        Assert.Contains("Need add service manager", Printed(Play.Bonuses.UpdateDate));
        Assert.Equal(LevelStatus.Complited1, config.LevelStatusesCtl[7]);
    }

    [Fact]
    public void EndPointWinsAndTheFallTimerThenDoesNothing()
    {
        // wait 2 is 100 frames, so the end point is reached before the fall timer's three seconds.
        Commands("swipe 100 100 500 800", "wait 2", "end");
        Assert.Equal("finish", Play.Sounds.clip.name);
        Assert.True(Play.Bonuses.IsComplited);
        // The fall timer runs out during these 70 frames without showing a loss; 5 more frames
        // show the win.
        Play.Command("wait 1.4");
        Assert.Null(Shown);
        Play.Command("wait 0.1");
        Assert.Equal("Level Complited", Shown);
        Assert.Equal(LevelStatus.Opened, Config.LevelStatusesCtl[1]);
    }

    [Fact]
    public void FallTimerLosesALevelOnce()
    {
        Play.End.EndGame();
        Assert.Equal("Level Failed", Shown);
        Assert.True(Field<GameObject>(Play.State, "_losePanel").activeSelf);
        Assert.Equal(LevelStatus.Opened, Config.LevelStatusesCtl[1]);
        Play.Command("star 1");
        // The second loss leaves level 1 Opened, even though a star was taken after the first.
        Play.End.EndGame();
        Assert.Equal(LevelStatus.Opened, Config.LevelStatusesCtl[0]);
    }

    [Fact]
    public void ResultScreenShowsStoresAndSoundsTheRating()
    {
        Commands("star 1", "star 2", "end", "wait 1.5");
        Assert.Equal(new[] { "star", "star", "closed" }, Enumerable.Range(0, 3).Select(i => Play.Result.transform.GetChild(i).GetComponent<Image>().sprite.name));
        LevelData saved = new LevelData(1);
        // Rating 2 and finished 1 are held both in GameManager and in PlayerPrefs.
        Assert.Equal((2, 1), (GameManager.Instance.LevelData[0].Rating, GameManager.Instance.LevelData[0].Finished));
        Assert.Equal((2, 1), (saved.Rating, saved.Finished));
        Assert.Equal("Level Complited", Shown);
        Assert.True(Field<GameObject>(Play.State, "_winPanel").activeSelf);
        Assert.Equal("result", Play.Sounds.clip.name);
        // After the 1.5 s wait, another 195 frames still play the result sound and 200 frames do
        // not.
        Play.Command("wait 3.9");
        Assert.True(Play.Sounds.isPlaying);
        Play.Command("wait 0.1");
        Assert.False(Play.Sounds.isPlaying);
        // A replay with no stars keeps the saved rating of 2.
        Commands("again", "end", "wait 1.5");
        Assert.Equal(2, new LevelData(1).Rating);
    }

    [Fact]
    public void ResultButtonsLeadToTheNextLevelAgainOrTheMenu()
    {
        Play.Command("next");
        Assert.Equal((2, "Level2"), (GameManager.Instance.LevelNumber, SceneManager.GetActiveScene().name));
        Commands("star 1", "again");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Play.Bonuses.CurrentStars);

        HUD.Instance.LoadLevel(8);
        Play.Step(1);
        // next from the last level, 8, leads back to level 1.
        Play.Command("next");
        Assert.Equal((1, "Level1"), (GameManager.Instance.LevelNumber, SceneManager.GetActiveScene().name));

        Commands("end", "wait 1.5", "menu");
        AudioSource music = Field<AudioSource>(AudioManager.Instance, "_musics");
        Assert.False(Play.Sounds.isPlaying);
        Assert.True(music.isPlaying);
        Assert.Equal("menu", music.clip.name);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.True(Field<GameObject>(HUD.Instance, "_mainMenu").activeSelf);
    }

    [Fact]
    public void SettingsShowTheStoredSoundAndFlipIt()
    {
        // The slider shows the stored volume of 1, and the off markers are hidden while sound and
        // music are on.
        Assert.Equal(1, Field<Slider>(Play.Settings, "_sound").value);
        GameObject soundOff = Field<Button>(Play.Settings, "_soundState").transform.GetChild(0).gameObject;
        GameObject musicOff = Field<Button>(Play.Settings, "_musicState").transform.GetChild(0).gameObject;
        Assert.False(soundOff.activeSelf);

        Commands("sound", "music");
        Assert.False(Config.SoundStatus);
        Assert.False(Config.MusciStatus);
        Assert.True(soundOff.activeSelf && musicOff.activeSelf);
        // With both turned off, neither the fling sound nor the menu music plays.
        Commands("swipe 100 100 500 800", "menu");
        Assert.False(Play.Sounds.isPlaying);
        Assert.False(Field<AudioSource>(AudioManager.Instance, "_musics").isPlaying);

        Play.Command("sound");
        Assert.True(Config.SoundStatus);
        Assert.False(soundOff.activeSelf);
    }

    [Fact]
    public void AdsShowAtOnceAndEveryTwentySecondsInOneLoop()
    {
        // A second ads on shows one more ad but starts no second loop, as the next 20 s show only
        // one.
        Assert.Equal(1, Ads("ads on"));
        Assert.Equal(1, Ads("ads on"));
        Assert.Equal(1, Ads("next", "wait 20"));
        Assert.Equal(0, Ads("ads off", "wait 40"));
    }

    [Fact]
    public void AdTurnsWithNoAdLoadedAreSkipped()
    {
        // Without Init no ad is loaded, so the turn at ads on is skipped.
        Adsetus.Reset();
        Assert.Equal(0, Ads("ads on", "wait 19.9"));
        Adsetus.Init("app");
        // The ads on frame plus 995 frames makes 19.92 s; five more frames reach the 20 s turn,
        // which now shows an ad.
        Assert.Equal(1, Ads("wait 0.1"));
    }
}
