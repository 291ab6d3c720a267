// The engine's part of the start: builds the scenes that Unity would load from the game's scripts,
// runs frames of 0.02 s and turns typed commands into touches, triggers and button clicks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Calvolor;
using calvolor.services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Play
{
    /// <summary>
    /// Each frame that Step runs lasts this many seconds, so wait 2.9 becomes round(2.9 / 0.02) =
    /// 145 frames.
    /// </summary>
    public const float FrameTime = 0.02f;

    /// <summary>
    /// Objects that Command and Status act on. Sounds and Settings are set once by Boot on kept
    /// managers; the others are set again by BuildLevel for each level.
    /// </summary>
    public static AudioSource Sounds;
    public static AudioConfigUI Settings;
    public static Collider Doll;
    public static BonusSystem Bonuses;
    public static Bonus[] Stars;
    public static BonusPart[] Parts;
    public static EndLevel End;
    public static EndLevelUI Result;
    public static StateShower State;

    private static readonly List<GameObject> _built = new List<GameObject>();

    // The first scene: the persistent managers, then level 1.
    public static void Boot()
    {
        // Clears objects, coroutines, time, held keys and PlayerPrefs, so each Boot, as each test
        // makes, starts the same.
        Engine.Reset();
        // Nine scenes: index 0 is Menu and 1 to 8 are Level1 to Level8, so a level's number is its
        // build index as HUD.LoadLevel expects.
        SceneManager.BuildScenes = Enumerable.Range(0, 9).Select(i => i == 0 ? "Menu" : "Level" + i).ToArray();
        // Every later LoadScene hands its scene to BuildLevel; loading Menu first builds nothing.
        SceneManager.sceneLoaded = BuildLevel;
        SceneManager.LoadScene(0);

        // Activate wakes these in build order, so ServiceManager has registered its
        // ConfigurationService before any later manager wakes.
        Make<ServiceManager>("ServiceManager");
        Make<GameManager>("GameManager");
        AudioManager audio = Make<AudioManager>("AudioManager");
        Sounds = audio.gameObject.AddComponent<AudioSource>();
        // Names in AudioManager's index order: 0 menu, 1 clip1, 2 fling, 3 finish, 4 result.
        AudioClip[] clips = new[] { "menu", "clip1", "fling", "finish", "result" }.Select(n => new AudioClip { name = n }).ToArray();
        Set(audio, "_clips", clips, "_sounds", Sounds, "_musics", audio.gameObject.AddComponent<AudioSource>());
        HUD hud = Make<HUD>("HUD");
        // These controls are children of the HUD, so they survive scene loads once the HUD is
        // kept.
        Set(hud, "_mainMenu", Child(hud, "MainMenu"));
        Settings = hud.gameObject.AddComponent<AudioConfigUI>();
        Set(Settings, "_sound", Child(hud, "SoundSlider").AddComponent<Slider>(), "_music", Child(hud, "MusicSlider").AddComponent<Slider>(),
            "_soundState", OffButton(hud, "SoundButton"), "_musicState", OffButton(hud, "MusicButton"));
        Make<ControllerManager>("ControllerManager");
        Make<AdsetusManager>("AdsetusManager");
        Activate();
        // Loading level 1 destroys whatever is not kept and builds the level; the frame after it
        // gives the new components Start and a first Update.
        HUD.Instance.LoadLevel(1);
        Step(1);
    }

    // A level's scene, built when its scene is loaded; the result screen stays inactive.
    private static void BuildLevel(Scene scene)
    {
        // The menu has no level objects, so the level fields keep the last level's destroyed
        // objects, which read as false.
        if (scene.buildIndex < 1)
            return;
        Bonuses = Make<BonusSystem>("BonusSystem", "_currentLevel", scene.buildIndex - 1);
        // Tagged Player; in the tests, a collider on an untagged object takes no star.
        GameObject ragDoll = new GameObject("RagDoll") { tag = "Player" };
        ragDoll.AddComponent<Rigidbody>();
        Doll = ragDoll.AddComponent<Collider>();
        Stars = Enumerable.Range(1, 3).Select(i => Make<Bonus>("Star" + i, "_bonusSystem", Bonuses, "_onBonus", new UnityEvent())).ToArray();
        BonusPartBuilder builder = Make<BonusPartBuilder>("BonusPartBuilder", "_bonusSystem", Bonuses);
        Parts = Enumerable.Range(1, 3).Select(i => Make<BonusPart>("Part" + i, "_bonusPartBuilder", builder)).ToArray();

        // Built inactive and left out of the Activate batch, so its components wake only when the
        // screen is first shown.
        GameObject screen = new GameObject("Result");
        screen.SetActive(false);
        StarsShower starsShower = screen.AddComponent<StarsShower>();
        // Star1 to Star3 are the screen's children at indexes 0 to 2, ahead of the Win, Lose and
        // End panels.
        for (int i = 1; i <= 3; i++)
            Child(starsShower, "Star" + i).AddComponent<Image>();
        Set(starsShower, "_complitedStar", new Sprite { name = "star" }, "_closedStar", new Sprite { name = "closed" });
        screen.AddComponent<Text>();
        State = screen.AddComponent<StateShower>();
        Set(State, "_bonusSystem", Bonuses, "_winPanel", Child(screen.transform, "Win"), "_losePanel", Child(screen.transform, "Lose"),
            "_endPanel", Child(screen.transform, "End"));
        Result = screen.AddComponent<EndLevelUI>();
        Set(Result, "_bonusSystem", Bonuses, "_starsShower", starsShower, "_stateShower", State);

        End = Make<EndLevel>("EndLevel", "_bonusSystem", Bonuses, "_endLevelUi", Result);
        // Added while the character is still inactive, so the Animator is already there when
        // Activate wakes the controller.
        Make<TossCharacterController>("Character", "_ragDoll", ragDoll, "_end", End).gameObject.AddComponent<Animator>();
        Activate();
    }

    // One command, then its frames: a swipe's second frame, S seconds for wait, one for the rest.
    public static void Command(string line)
    {
        // An empty line gives no words, so the command is null and falls through to the
        // unknown-command error.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault();
        // After the menu loads, Bonuses is a destroyed object that reads as false, so level
        // commands stop here.
        if (new[] { "star", "part", "end", "next", "again", "menu" }.Contains(command) && !Bonuses)
            throw new InvalidOperationException("no level is being played");
        // Each command except wait is followed by one frame. A missing argument throws
        // IndexOutOfRangeException and a malformed number throws FormatException, and Program
        // catches both.
        int frames = 1;
        switch (command)
        {
            // Touches are cleared after every frame, so the Began touch is seen only in the first
            // frame and the Ended touch only in the frame run after the switch.
            case "swipe":
                Touch(TouchPhase.Began, Number(words[1]), Number(words[2]));
                Step(1);
                Touch(TouchPhase.Ended, Number(words[3]), Number(words[4]));
                break;
            case "star":
                // Stars are numbered from 1. A star already taken is inactive, and SendMessage
                // skips it.
                Stars[int.Parse(words[1]) - 1].gameObject.SendMessage("OnTriggerEnter", Doll);
                break;
            case "part":
                Parts[int.Parse(words[1]) - 1].gameObject.SendMessage("OnTriggerEnter", Doll);
                break;
            case "end":
                End.OnEndPoint();
                break;
            case "wait":
                // wait 0.1 gives 5 frames; a time of zero or below runs no frames.
                frames = (int)Math.Round(Number(words[1]) / FrameTime);
                break;
            case "next":
                State.NextLevel();
                break;
            case "again":
                State.AgainLevel();
                break;
            case "menu":
                State.ToMenu();
                break;
            case "sound":
                Settings.OnSoundButtonClick();
                break;
            case "music":
                Settings.OnMusicButtonClick();
                break;
            case "ads" when words[1] == "on":
                AdsetusManager.Instance.StartAds();
                break;
            case "ads" when words[1] == "off":
                AdsetusManager.Instance.StopAds();
                break;
            default:
                throw new FormatException("unknown command");
        }
        Step(frames);
    }

    /// <summary>
    /// The stars and result part is left out when no level is being played, and the rating and
    /// finished values are read again from PlayerPrefs.
    /// </summary>
    public static string Status()
    {
        ConfigurationService config = ServiceManager.GetInstance().GetService<ConfigurationService>();
        int level = GameManager.Instance.LevelNumber;
        LevelData saved = new LevelData(level);
        string play = !Bonuses ? "" : $" stars={Bonuses.CurrentStars} result="
            + (Result.gameObject.activeSelf ? $"\"{State.GetComponent<Text>().text}\"" : "hidden");
        return $"scene={SceneManager.GetActiveScene().name} level={level}{play}"
            + $" statuses={string.Join(",", config.LevelStatusesCtl)} rating={saved.Rating} finished={saved.Finished}"
            + $" sound={OnOff(config.SoundStatus)} music={OnOff(config.MusciStatus)} playing={(Sounds.isPlaying ? Sounds.clip.name : "none")}";
    }

    public static void Step(int frames)
    {
        for (int i = 0; i < frames; i++)
            Engine.RunFrame(FrameTime);
    }

    private static void Touch(TouchPhase phase, float x, float y) =>
        Input.Touches.Add(new Touch { fingerId = 0, phase = phase, position = new Vector2(x, y) });

    /// <summary>
    /// Uses the invariant culture, so 2.9 parses the same under any locale.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static string OnOff(bool value) => value ? "on" : "off";

    // An object built inactive, its serialized fields set as scene loading sets them; Activate wakes it.
    private static T Make<T>(string name, params object[] fields) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        _built.Add(go);
        T component = go.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    private static void Activate()
    {
        _built.ForEach(go => go.SetActive(true));
        _built.Clear();
    }

    private static void Set(Component component, params object[] fields)
    {
        // Each name must be a private instance field of the component's type.
        for (int i = 0; i < fields.Length; i += 2)
            component.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
    }

    private static GameObject Child(Component parent, string name)
    {
        // Made active, and destroyed together with its parent.
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // A settings button with its off marker as its child.
    private static Button OffButton(Component parent, string name)
    {
        Button button = Child(parent, name).AddComponent<Button>();
        // The Off marker becomes the button's child at index 0.
        Child(button, "Off");
        return button;
    }
}
