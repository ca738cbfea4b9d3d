// The engine's part for the game: builds the game's scene in code with the engine stand-in of
// stubs/, then plays it from typed commands, one a line, and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Program
{
    /// <summary>
    /// Build fills these statics; Run, Show and the tests reach the scene only through them, so
    /// Build must run first or they are null.
    /// </summary>
    public static GameObject intro, story, menu, game, tutorial, table, pole, player, ground, wall;
    /// <summary>
    /// Show prints the names of the objects in this array that are active in the hierarchy, in the
    /// array's order.
    /// </summary>
    public static GameObject[] watched;
    public static LanguageManager language;
    public static TMP_Text title, hint;
    public static Image picture;
    public static Slider fx, music;
    public static AudioMixer mixer;
    public static AddScoreEndless run;
    public static ScoreBoard board;

    /// <summary>
    /// Build wires the scene and runs its first frame; Show then prints the opening screen. After
    /// that, each input line is one Run, until ReadLine gives null at the end of input.
    /// </summary>
    public static void Main()
    {
        Build();
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    // A root object starts hidden, so that its components are wired before they wake.
    static GameObject Make(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        // A child keeps activeSelf true, so it wakes together with its root when that root is
        // shown.
        if (parent == null)
            go.SetActive(false);
        else
            go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// Each component gets a fresh object of its own, so a GetComponent on that object finds just
    /// this one.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static TMP_Text Text(string name, GameObject parent, string text)
    {
        TMP_Text tmp = Add<TMP_Text>(name, parent);
        tmp.text = text;
        return tmp;
    }

    /// <summary>
    /// Assets are bare named objects. Show prints a sprite through string concatenation, which the
    /// stub's ToString turns into this name.
    /// </summary>
    static T Asset<T>(string name) where T : UnityEngine.Object, new()
    {
        return new T { name = name };
    }

    /// <summary>
    /// All roots are still hidden while fields are set. Only systems and intro are shown at the
    /// end, and one frame then runs Start.
    /// </summary>
    public static void Build()
    {
        GameObject systems = Make("systems", null);
        intro = Make("intro", null);
        story = Make("story", null);
        menu = Make("menu", null);
        game = Make("game", null);
        table = Make("table", null);

        // The order matters: indices 0 and 1 are the intro videos, 2 and 3 the story videos. The
        // loop below pairs i with i + 2, and LanguageManager takes them by index.
        GameObject[] videos = { Make("intro_cz", intro), Make("intro_en", intro), Make("story_cz", story), Make("story_en", story) };
        foreach (GameObject video in videos)
            video.AddComponent<VideoPlayer>().length = 5;
        for (int i = 0; i < 2; i++)
        {
            VideoEndActivateMenu introEnd = videos[i].AddComponent<VideoEndActivateMenu>();
            introEnd.Menu = menu;
            introEnd.Intro = intro;
            // The story video's handler gets the story root in its field named Intro, so the end
            // of a story hides story, not intro.
            VideoOutroActivateMenu storyEnd = videos[i + 2].AddComponent<VideoOutroActivateMenu>();
            storyEnd.Menu = menu;
            storyEnd.Intro = story;
        }

        mixer = Asset<AudioMixer>("mixer");
        language = systems.AddComponent<LanguageManager>();
        language.vidCZ = videos[0];
        language.vidEN = videos[1];
        language.StoryVidCZ = videos[2];
        language.StoryVidEN = videos[3];
        VolumeSettings volume = systems.AddComponent<VolumeSettings>();
        // The chained assignment keeps each slider both in VolumeSettings and in a static, which
        // Run's fx and music commands set.
        volume.sliderFx = fx = Add<Slider>("fx_slider", menu);
        volume.sliderMusic = music = Add<Slider>("music_slider", menu);
        volume.mixer = mixer;
        // The tests expect at most 5 objects with a PoopRegister to remain in the scene.
        systems.AddComponent<PoopLimiter>().maxNumber = 5;

        title = Text("title", menu, "");
        title.gameObject.AddComponent<TextTranslate>().textID = "menu_title";
        picture = Add<Image>("picture", menu);
        ImageTranslate pictureTranslate = picture.gameObject.AddComponent<ImageTranslate>();
        pictureTranslate.spriteCZ = Asset<Sprite>("picture_cz");
        pictureTranslate.spriteEN = Asset<Sprite>("picture_en");

        GameObject[] backgrounds = { Make("bg1", game), Make("bg2", game), Make("bg3", game) };
        RandomBGActivator backgroundActivator = game.AddComponent<RandomBGActivator>();
        backgroundActivator.objectA = backgrounds[0];
        backgroundActivator.objectB = backgrounds[1];
        backgroundActivator.objectC = backgrounds[2];
        StartCounter counter = game.AddComponent<StartCounter>();
        counter.Generator1 = Make("generator1", game);
        counter.Generator2 = Make("generator2", game);
        tutorial = Make("tutorial", game);
        game.AddComponent<TutorialHandler>().Tutorial = tutorial;
        hint = Text("hint", tutorial, "");
        hint.gameObject.AddComponent<TextTranslate>().textID = "tutorial_hint";
        tutorial.AddComponent<AudioSource>();
        TranslateAudio voice = tutorial.AddComponent<TranslateAudio>();
        voice.audioCZ = Asset<AudioClip>("voice_cz");
        voice.audioEN = Asset<AudioClip>("voice_en");
        player = Make("player", game);
        ground = Make("ground", game);
        wall = Make("wall", game);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        PlayerController2D controller = player.AddComponent<PlayerController2D>();
        controller.attackSound1 = Asset<AudioClip>("attack1");
        controller.attackSound2 = Asset<AudioClip>("attack2");
        controller.attackSound3 = Asset<AudioClip>("attack3");
        controller.attackSound4 = Asset<AudioClip>("attack4");
        controller.fxMixerGroup = Asset<AudioMixerGroup>("FX");
        run = game.AddComponent<AddScoreEndless>();

        pole = Make("name_panel", table);
        board = table.AddComponent<ScoreBoard>();
        board.AddScoreEndlessObject = game;
        board.Pole = pole;
        board.YourScore = Text("your_score", pole, "");
        board.ShowScore = Text("show_score", table, "");
        board.NameInput = Add<TMP_InputField>("name_input", pole);
        string[] names = { "Ema", "Jan", "Eva", "Petr", "Lucie", "Adam", "Tereza", "Karel", "Jana", "Tom" };
        // Row i gets names[i] and the score 100 - 10 * i, so the rows run from Ema 100 down to Tom
        // 10; row 7, for example, is Karel 30.
        board.NameTexts = Enumerable.Range(0, 10).Select(i => Text("name" + i, table, names[i])).ToArray();
        board.ScoreTexts = Enumerable.Range(0, 10).Select(i => Text("score" + i, table, (100 - 10 * i).ToString())).ToArray();

        watched = new[] { intro, videos[0], videos[1], story, videos[2], videos[3], menu, game, backgrounds[0], backgrounds[1], backgrounds[2], counter.Generator1, counter.Generator2, tutorial, table, pole };
        // Systems is activated before intro, so its components get Awake and OnEnable first.
        systems.SetActive(true);
        intro.SetActive(true);
        Engine.Frame();
    }

    // One typed command, as the key, click or contact that it stands for, then a frame.
    public static void Run(string line)
    {
        // Trim comes before the split, so only the first word is the command and the rest, spaces
        // included, is the argument. "submit Ada Lovelace" gives arg "Ada Lovelace", while "name
        // " trims to "name" and gives an empty arg.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "cz": language.onButtonClickCZ(); break;
            case "en": language.onButtonClickEn(); break;
            case "play": menu.SetActive(false); game.SetActive(true); break;
            case "story": menu.SetActive(false); story.SetActive(true); break;
            // Movement carries a Vector2. Jump and attack carry 1f, which the stub's
            // InputValue.isPressed reads as pressed, since it is at least 0.5.
            case "left": player.SendMessage("OnMove", new InputValue(new Vector2(-1, 0))); break;
            case "right": player.SendMessage("OnMove", new InputValue(new Vector2(1, 0))); break;
            case "stop": player.SendMessage("OnMove", new InputValue(new Vector2(0, 0))); break;
            case "jump": player.SendMessage("OnJump", new InputValue(1f)); break;
            case "attack": player.SendMessage("OnAttack", new InputValue(1f)); break;
            // Landing is a contact with the ground whose normal points up, (0, 1); a wall contact
            // points sideways, (1, 0); fall is the exit from the ground.
            case "land": Touch("OnCollisionEnter2D", ground, new Vector2(0, 1)); break;
            case "wall": Touch("OnCollisionEnter2D", wall, new Vector2(1, 0)); break;
            case "fall": Touch("OnCollisionExit2D", ground, new Vector2(0, 1)); break;
            case "poop":
                // int.Parse throws on an empty or non-numeric argument. Each poop is a new root
                // that is active at once, so its PoopRegister wakes inside AddComponent.
                for (int i = int.Parse(arg); i > 0; i--)
                    new GameObject("poop").AddComponent<PoopRegister>();
                break;
            // Advance rounds the seconds to whole 0.02 s frames, and Run then adds its own frame:
            // "wait 6" runs 300 + 1 frames.
            case "wait": Engine.Advance(Number(arg)); break;
            case "fx": fx.value = Number(arg); break;
            case "music": music.value = Number(arg); break;
            // Pole is shown again because an accepted name hides it, as the tests expect.
            case "end": game.SetActive(false); table.SetActive(true); pole.SetActive(true); break;
            case "name":
                if (pole.activeInHierarchy)
                {
                    board.NameInput.text = arg;
                    // This mimics finishing the typing, while submit goes through the button
                    // handler instead.
                    board.NameInput.onEndEdit.Invoke(arg);
                }
                break;
            case "submit":
                if (pole.activeInHierarchy)
                {
                    board.NameInput.text = arg;
                    board.SubmitNameFromButton();
                }
                break;
            case "menu": game.SetActive(false); table.SetActive(false); menu.SetActive(true); break;
            // Returning here skips the frame and Show, so an unknown command lets no game time
            // pass.
            default: Console.WriteLine("Unknown command: " + line); return;
        }
        Engine.Frame();
        Show();
    }

    static float Number(string text)
    {
        // The invariant culture makes "0.1" parse the same under any system locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static void Touch(string message, GameObject other, Vector2 normal)
    {
        player.SendMessage(message, new Collision2D { gameObject = other, contacts = new[] { new ContactPoint2D { normal = normal } } });
    }

    static void Show()
    {
        Animator anim = player.GetComponent<Animator>();
        // On a key that was never set, the stub's GetFloat leaves 0, so Show prints 0 dB.
        mixer.GetFloat("FxVolume", out float fxVolume);
        mixer.GetFloat("MusicVolume", out float musicVolume);
        Console.WriteLine("Shown: " + string.Join(" ", watched.Where(go => go.activeInHierarchy).Select(go => go.name)));
        Console.WriteLine("Title: " + title.text + " | Hint: " + hint.text + " | Picture: " + picture.sprite);
        // Facing is read from the sign of localScale.x: a negative value means left.
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Player: speed {0:0.##}, facing {1}, walk {2}, jump {3}, attack {4}",
            player.GetComponent<Rigidbody2D>().linearVelocity.x, player.transform.localScale.x < 0 ? "left" : "right",
            anim.GetBool("walk"), anim.GetBool("jump"), anim.GetBool("attack")));
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Poops: {0} | Score: {1} | FX {2:0.#} dB, music {3:0.#} dB",
            Engine.objects.Count(go => go.GetComponent<PoopRegister>() != null), run.score, fxVolume, musicVolume));
        if (table.activeInHierarchy)
            Console.WriteLine("Table: " + string.Join(", ", Enumerable.Range(0, 10).Select(i => board.NameTexts[i].text + " " + board.ScoreTexts[i].text)));
    }
}
