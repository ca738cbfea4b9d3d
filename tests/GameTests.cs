using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays example/'s scene from typed commands, from a clean scene and empty PlayerPrefs.
/// </summary>
public class GameTests
{
    StringWriter screen = new StringWriter();

    public GameTests()
    {
        Console.SetOut(screen);
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        // Engine.Clear removes the objects but not this static. Left set, it would be met by the
        // limiter Build creates, and SecondLimiterDestroysItself shows what a second limiter does.
        PoopLimiter.Instance = null;
        Program.Build();
    }

    static void Play(params string[] lines)
    {
        foreach (string line in lines)
            Program.Run(line);
    }

    static GameObject Find(string name)
    {
        // Single throws when no object, or more than one, has the name.
        return Engine.objects.Single(go => go.name == name);
    }

    static string Table()
    {
        return string.Join(",", Program.board.NameTexts.Zip(Program.board.ScoreTexts, (name, score) => name.text + " " + score.text));
    }

    [Fact]
    public void LanguageButtonsStoreSaveNotifyAndSwitchVideos()
    {
        // The default of -1 could only come back if the key were missing, so this checks that
        // Build stored language 0.
        Assert.Equal(0, PlayerPrefs.GetInt("lang", -1));
        Assert.True(Find("intro_cz").activeSelf);
        Assert.False(Find("intro_en").activeSelf);
        int heard = -1;
        Action listener = () => heard = LanguageManager.GetLanguage();
        LanguageManager.OnLanguageChanged += listener;
        Play("en");
        LanguageManager.OnLanguageChanged -= listener;
        Assert.Equal(1, heard);
        // Save writes each value as key, type letter and value, separated by tabs; "i" marks an
        // int.
        Assert.Contains("lang\ti\t1", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt")));
        Assert.True(Find("intro_en").activeSelf && Find("story_en").activeSelf);
        Assert.False(Find("intro_cz").activeSelf || Find("story_cz").activeSelf);
    }

    [Fact]
    public void TextFollowsLanguageFromXml()
    {
        // Six seconds outlasts the 5 s intro, so the menu is showing when its title is checked.
        Play("wait 6");
        Assert.Equal("Hlavní menu", Program.title.text);
        Play("en");
        Assert.Equal("Main menu", Program.title.text);
        Play("cz");
        Assert.Equal("Hlavní menu", Program.title.text);
        // While the menu is hidden its title keeps the old language; showing the menu again picks
        // up the English chosen in the meantime.
        Play("play", "en");
        Assert.Equal("Hlavní menu", Program.title.text);
        Play("menu");
        Assert.Equal("Main menu", Program.title.text);
    }

    [Fact]
    public void MissingXmlOrTextIdLogsAndKeepsText()
    {
        Play("wait 6");
        TMP_Text label = new GameObject("label").AddComponent<TMP_Text>();
        label.gameObject.AddComponent<TextTranslate>().textID = "missing";
        label.text = "keep";
        string file = Path.Combine(Application.streamingAssetsPath, "text_en.xml");
        // The finally block puts the file back before any assert, so later tests still find it.
        File.Move(file, file + ".off");
        try
        {
            Play("en");
        }
        finally
        {
            File.Move(file + ".off", file);
        }
        Assert.Contains("Error: XML nenalezen", screen.ToString());
        Assert.Equal("Hlavní menu", Program.title.text);
        Play("cz");
        Assert.Contains("Warning: Text ID nenalezen: missing", screen.ToString());
        Assert.Equal("keep", label.text);
    }

    [Fact]
    public void ImageFollowsLanguageOnEnableAndOnChange()
    {
        Play("en", "wait 6");
        Assert.Equal("picture_en", Program.picture.sprite.name);
        Play("cz");
        Assert.Equal("picture_cz", Program.picture.sprite.name);
    }

    [Fact]
    public void VoiceOverPlaysInStoredLanguage()
    {
        Play("en", "wait 6", "play");
        Assert.Equal("voice_en", Program.tutorial.GetComponent<AudioSource>().clip.name);
        Assert.Contains("Sound: voice_en", screen.ToString());
    }

    [Fact]
    public void PlayerMovesJumpsLandsAndAttacks()
    {
        Play("wait 6", "play", "right");
        Rigidbody2D body = Program.player.GetComponent<Rigidbody2D>();
        Animator anim = Program.player.GetComponent<Animator>();
        Assert.Equal(6f, body.linearVelocity.x);
        Assert.True(anim.GetBool("walk"));
        Play("left");
        Assert.Equal(-6f, body.linearVelocity.x);
        Assert.True(Program.player.transform.localScale.x < 0);
        Play("stop");
        // One frame after stop, the test expects -4.8 rather than an immediate 0.
        Assert.Equal(-4.8f, body.linearVelocity.x, 3);
        Assert.False(anim.GetBool("walk"));
        Play("jump");
        Assert.Equal(12f, body.linearVelocity.y);
        Assert.True(anim.GetBool("jump"));
        Play("land");
        Assert.False(anim.GetBool("jump"));
        Play("attack");
        Assert.True(anim.GetBool("attack"));
        Assert.Matches("Sound: attack[1-4] at volume 0.5 via FX", screen.ToString());
        Play("wait 0.2");
        Assert.False(anim.GetBool("attack"));
    }

    [Fact]
    public void JumpInAirAndWallContactChangeNothing()
    {
        Play("wait 6", "play", "jump");
        Rigidbody2D body = Program.player.GetComponent<Rigidbody2D>();
        // Zeroing the velocity means any further accepted jump would show up as a y velocity of
        // 12.
        body.linearVelocity = new Vector2(0, 0);
        Play("jump", "wall", "jump");
        Assert.Equal(0f, body.linearVelocity.y);
        Assert.True(Program.player.GetComponent<Animator>().GetBool("jump"));
        Play("land", "fall", "jump");
        Assert.Equal(0f, body.linearVelocity.y);
    }

    [Fact]
    public void PoopsPastTheCapDestroyTheOldest()
    {
        Play("poop 2");
        GameObject[] oldest = Engine.objects.Where(go => go.GetComponent<PoopRegister>() != null).ToArray();
        Play("poop 5");
        Assert.Equal(5, Engine.objects.Count(go => go.GetComponent<PoopRegister>() != null));
        // Seven poops against a cap of 5 must remove exactly the two made first.
        Assert.Empty(oldest.Intersect(Engine.objects));
    }

    [Fact]
    public void SecondLimiterDestroysItself()
    {
        PoopLimiter first = PoopLimiter.Instance;
        GameObject second = new GameObject("limiter");
        second.AddComponent<PoopLimiter>();
        // The second limiter is already gone from the scene when AddComponent returns, since the
        // stub's Destroy acts at once.
        Assert.DoesNotContain(second, Engine.objects);
        Assert.Same(first, PoopLimiter.Instance);
    }

    [Fact]
    public void BackgroundsFollowTheSequence()
    {
        Play("wait 6");
        foreach (string background in new[] { "bg1", "bg2", "bg3", "bg1" })
        {
            Play("play");
            Assert.Equal(background, new[] { "bg1", "bg2", "bg3" }.Single(name => Find(name).activeSelf));
            Play("menu");
        }
    }

    [Fact]
    public void GeneratorsStartAfterFourSeconds()
    {
        Play("wait 6", "play");
        Assert.False(Find("generator1").activeSelf || Find("generator2").activeSelf);
        // The play frame plus 191 frames is about 3.84 s, still short of four; the next 11 frames
        // bring it to about 4.06 s.
        Play("wait 3.8");
        Assert.False(Find("generator1").activeSelf || Find("generator2").activeSelf);
        Play("wait 0.2");
        Assert.True(Find("generator1").activeSelf && Find("generator2").activeSelf);
    }

    [Fact]
    public void TutorialClosesAfterThirtySeconds()
    {
        Play("wait 6", "play", "wait 29.8");
        Assert.True(Program.tutorial.activeSelf);
        Play("wait 0.3");
        Assert.False(Program.tutorial.activeSelf);
    }

    [Fact]
    public void HidingTutorialEarlyStopsItsTimer()
    {
        Play("wait 6", "play", "wait 10");
        Program.tutorial.SetActive(false);
        Play("wait 10");
        Program.tutorial.SetActive(true);
        Play("wait 15");
        // Had the 10 hidden seconds counted, 35 s would have passed here; the tutorial is still
        // open, so time spent hidden does not count.
        Assert.True(Program.tutorial.activeSelf);
        Play("wait 15.2");
        Assert.False(Program.tutorial.activeSelf);
    }

    [Fact]
    public void IntroEndShowsMenu()
    {
        // Build's frame plus 241 frames is about 4.84 s of the 5 s intro; 16 more frames pass its
        // end.
        Play("wait 4.8");
        Assert.True(Program.intro.activeSelf);
        Assert.False(Program.menu.activeSelf);
        Play("wait 0.3");
        Assert.True(Program.menu.activeSelf);
        Assert.False(Program.intro.activeSelf);
    }

    [Fact]
    public void StoryEndShowsMenuTenSecondsLater()
    {
        Play("wait 6", "story", "wait 14.8");
        Assert.True(Program.story.activeSelf);
        Assert.False(Program.menu.activeSelf);
        Play("wait 0.4");
        Assert.True(Program.menu.activeSelf);
        Assert.False(Program.story.activeSelf);
    }

    [Fact]
    public void VolumeSlidersSetMixerAndSave()
    {
        Assert.Equal(0.5f, Program.fx.value);
        Assert.Equal(0.5f, Program.music.value);
        Program.mixer.GetFloat("FxVolume", out float fx);
        // The expected values equal 20·log10 of the slider value: 0.5 gives -6.02 dB, 0.1 gives
        // -20 dB and 1 gives 0 dB.
        Assert.Equal(-6.02f, fx, 2);
        Play("fx 0.1", "music 1");
        Program.mixer.GetFloat("FxVolume", out fx);
        Program.mixer.GetFloat("MusicVolume", out float music);
        Assert.Equal(-20f, fx, 3);
        Assert.Equal(0f, music, 3);
        // The rebuild skips DeleteAll, so the saved 0.1 comes back from PlayerPrefs.
        Engine.Clear();
        PoopLimiter.Instance = null;
        Program.Build();
        Assert.Equal(0.1f, Program.fx.value);
    }

    [Fact]
    public void ScoreGoesIntoTableAtItsPlace()
    {
        Play("wait 6", "play", "wait 31", "end");
        Assert.Equal("31", Program.board.YourScore.text);
        Play("name Eva");
        // A score of 31 falls between Tereza 40 and Karel 30, so Eva enters at row 7 and Tom 10
        // drops off the end.
        Assert.Equal("Ema 100,Jan 90,Eva 80,Petr 70,Lucie 60,Adam 50,Tereza 40,Eva 31,Karel 30,Jana 20", Table());
        Assert.False(Program.pole.activeSelf);
        Assert.Equal("Eva", PlayerPrefs.GetString("Name_7"));
        Play("menu", "play", "wait 45", "end", "submit Ada");
        // 45 falls between Adam 50 and Tereza 40, so Ada takes row 6.
        Assert.Equal("Ada 45", Table().Split(',')[6]);
    }

    [Fact]
    public void BlankNameOrLowScoreLeavesTable()
    {
        // The trimmed command leaves an empty name, so the panel stays open. End comes right after
        // play, so the score stays too low for the table.
        Play("wait 6", "play", "end", "name  ");
        Assert.True(Program.pole.activeSelf);
        string before = Table();
        Play("submit Bob");
        Assert.Equal(before, Table());
        Assert.Equal("Tom", PlayerPrefs.GetString("Name_9"));
    }
}
