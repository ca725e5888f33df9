// Drives the scripts through scene "赛车" and the start's commands, as a player would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots the game with Program.Boot and drives it with text commands through
/// Program.Command. Results are read from the captured console output and from the live objects in
/// Engine.objects. Those objects, PlayerPrefs and several statics are shared across tests, which is
/// why parallel runs are disabled and the constructor resets them.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Holds everything the game prints during one test, such as "♪ ..." sound lines and "Share:
    /// ..." lines; Do slices it so each call sees only its own text.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    // Each test is a new start of the program: no objects and no saved values.
    public GameTests()
    {
        Console.SetOut(output);
        // Looping over a copy keeps the loop valid even if Destroy changes Engine.objects as it
        // goes.
        foreach (GameObject o in Engine.objects.ToArray()) UnityEngine.Object.Destroy(o);
        PlayerPrefs.DeleteAll();
        // Reflection sets the private static instance field to null, so
        // PlayerPrefsController.Instance cannot hand back a controller holding sound or review
        // states from an earlier test.
        typeof(PlayerPrefsController).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // These statics outlive the destroyed objects, so they are reset by hand; a leftover
        // speed, again flag, paused time scale of 0 or quit request would otherwise leak into the
        // next test.
        BackGround.Speed = 0;
        GameControll.isagain = false;
        Time.timeScale = 1;
        Engine.quit = false;
    }

    /// <summary>
    /// Runs the commands in order and returns only the text they printed. It notes the buffer
    /// length first and takes the rest: if 120 characters were already written, Substring(120) is
    /// the new output.
    /// </summary>
    string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string c in commands) Program.Command(c);
        return output.ToString().Substring(from);
    }

    /// <summary>
    /// Matches a line of the "show" listing that starts with the name plus " (", so "Sound" cannot
    /// match a line for a longer name that begins with "Sound".
    /// </summary>
    bool OnScreen(string name)
    {
        return Do("show").Split('\n').Any(l => l.StartsWith(name + " ("));
    }

    /// <summary>
    /// First throws when no object has the name, and picks the earliest one in Engine.objects when
    /// several share it.
    /// </summary>
    static GameObject Find(string name) { return Engine.objects.First(o => o.name == name); }
    /// <summary>
    /// Returns the first component of type T found across all objects, and throws when none has
    /// one.
    /// </summary>
    static T Get<T>() { return Engine.objects.Select(o => o.GetComponent<T>()).First(c => c != null); }
    static Vector3 At(string name) { return Find(name).transform.position; }
    static string Text(string name) { return Find(name).GetComponent<tk2dTextMesh>().text; }
    /// <summary>
    /// Works for plain and sliced sprites alike, since both derive from tk2dBaseSprite.
    /// </summary>
    static string Sprite(string name) { return Find(name).GetComponent<tk2dBaseSprite>().CurrentSpriteName; }

    // Starts a run with no random obstacles, coins or stars.
    void Play()
    {
        Program.Boot();
        // The three managers are switched off before any frame runs, so no random items appear;
        // tests spawn exactly what they need.
        foreach (string n in new[] { "ObstructionManager", "Goldmanager", "StarManager" }) Find(n).SetActive(false);
        // A run needs both clicks in this order: StartButton shows HelpButton, and HelpButton sets
        // the road moving.
        Do("click StartButton", "click HelpButton");
    }

    void Crash()
    {
        // The obstacle appears at y = 0 in the middle lane and then scrolls down; 0.3 s later it
        // has met the car, which starts at (0, -2, -1).
        Get<ObstructionManager>().mowPretab.Spawn(new Vector3(0, 0, -1));
        Do("wait 0.3");
    }

    [Fact]
    public void TitleScreenPlaysTitleMusicAndShowsTitleUI()
    {
        Program.Boot();
        Assert.Contains("♪ TitleMusic (loop) volume 1", output.ToString());
        Assert.All(new[] { "Sound", "Share", "help", "StartButton", "StartBG", "title", "jCar" }, n => Assert.True(OnScreen(n), n));
        // HelpButton is not on the title screen; it only appears after StartButton.
        Assert.False(OnScreen("HelpButton"));
    }

    [Fact]
    public void HelpSlidesInAndATapSlidesItOut()
    {
        Program.Boot();
        Do("click help", "wait 0.4");
        // After 0.4 s the help panel has slid fully into view; a tap sends it back up to y = 19.
        Assert.Equal(new Vector3(0, 0, -8), At("HelpBG"));
        Do("tap", "wait 0.3");
        Assert.Equal(new Vector3(0, 19, -8), At("HelpBG"));
    }

    [Fact]
    public void SoundMutesAndUnmutesMusicAndEffectsAndTheIconSurvivesAReload()
    {
        Program.Boot();
        Do("click Sound");
        Assert.Equal("静音", Sprite("Sound"));
        Assert.Equal(0, BackgroundMusicController.Instance.GetComponent<AudioSource>().volume);
        // Muting sets both saved states to 0, so the start effect plays at volume 0.
        Assert.Contains("♪ EnterMusic volume 0", Do("click StartButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("Game_BGMusicState"));
        Assert.Equal(0, PlayerPrefs.GetInt("Game_SoundEffectState"));
        // Going back to the title through the pause menu must still show the muted icon.
        Do("click HelpButton", "click Pause", "click PauseBackTitle");
        Assert.Equal("静音", Sprite("Sound"));
        Do("click Sound");
        Assert.Equal("声音", Sprite("Sound"));
        Assert.Equal(1, BackgroundMusicController.Instance.GetComponent<AudioSource>().volume);
        // With sound back on, the same effect plays at 0.5, not at the music's volume of 1.
        Assert.Contains("♪ EnterMusic volume 0.5", Do("click StartButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("Game_BGMusicState"));
        Assert.Equal(1, PlayerPrefs.GetInt("Game_SoundEffectState"));
    }

    [Fact]
    public void ShareOnTheTitleSharesItsSentence()
    {
        Program.Boot();
        Assert.Contains("Share: #高速跃动# 这是一款能让你得到充分刺激与愉悦的一款小游戏", Do("click Share"));
    }

    [Fact]
    public void StartButtonThenHelpButtonStartsTheRun()
    {
        Program.Boot();
        // With the car switched off, the obstacles placed during the wait cannot end the run.
        Find("Car").SetActive(false);
        Do("click StartButton");
        Assert.False(OnScreen("StartButton") || OnScreen("title") || OnScreen("Sound"));
        Assert.True(OnScreen("HelpButton"));
        Assert.Contains("♪ InGameMusic (loop) volume 1", Do("click HelpButton"));
        Assert.Equal(10, BackGround.Speed);
        Assert.False(OnScreen("HelpButton"));
        Do("wait 2.1");
        // Within 2.1 s of the start, at least one obstacle of either kind and one coin have been
        // placed.
        Assert.Contains(Engine.objects, o => (o.name == "mow(Clone)" || o.name == "tough(Clone)") && o.activeInHierarchy);
        Assert.Contains(Engine.objects, o => o.name == "gold(Clone)" && o.activeInHierarchy);
    }

    [Fact]
    public void DistanceCountsUpSpeedIs15From100UnlessBoostedOrDeadAndGrassTurnsToSeaAt200()
    {
        Play();
        Do("wait 1");
        // After 1 s at speed 10, the distance shows 4m or 5m.
        Assert.Matches("^[45]m$", Text("distance"));
        Do("wait 14");
        Assert.Equal(10, BackGround.Speed);
        Do("wait 10");
        Assert.True(ButtonControll.Grade >= 100);
        // The distance passes 100 between 15 s and 25 s, and the speed rises from 10 to 15.
        Assert.Equal(15, BackGround.Speed);
        Assert.Equal("leftgrass", Sprite("leftgrass"));
        Do("wait 20");
        Assert.Equal(ButtonControll.Grade + "m", Text("distance"));
        // At 200 the side strips change their sprites to sea but keep their object names, so they
        // are still found as leftgrass and rightgrass.
        Assert.Equal("leftsea", Sprite("leftgrass"));
        Assert.Equal("rightsea", Sprite("rightgrass"));
        Get<StarManager>().StarPretab.Spawn(new Vector3(0, 0, -1));
        Do("wait 1.5");
        // A star adds 10 to the base speed of 15; 3 s later it is back at 15.
        Assert.Equal(25, BackGround.Speed);
        Do("wait 3");
        Assert.Equal(15, BackGround.Speed);
        Crash();
        Do("wait 1");
        Assert.Equal(0, BackGround.Speed);
    }

    [Fact]
    public void LanesStopAtTheGrassAndTheSeaDropsTheCar()
    {
        Play();
        Do("click left");
        // Lanes are 2 apart and held between x = -2 and 2. Left, left, right, right, right goes
        // -2, -2, 0, 2, 2.
        Assert.Equal(new Vector3(-2, -2, -2), At("Car"));
        Do("click left", "click right", "click right", "click right");
        Assert.Equal(new Vector3(2, -2, -2), At("Car"));
        // 45 s later the distance is past 200, so the edge is sea; going right off it plays the
        // fall sound, shrinks the car to zero and kills it.
        Do("wait 45");
        string fall = Do("click right", "wait 0.6");
        Assert.Contains("♪ fallMusic", fall);
        Assert.Equal(new Vector3(0, 0, 0), Find("Car").transform.localScale);
        Assert.True(CarControll.IsDie);
        Do("wait 1");
        Assert.True(OnScreen("resultBG"));
    }

    [Fact]
    public void JumpGrowsAndShrinksTheCarAndSurvivesAnObstacle()
    {
        Play();
        Do("click jump", "wait 0.2");
        // Mid-jump the car is scaled above 1.2.
        Assert.True(Find("Car").transform.localScale.x > 1.2f);
        // This obstacle is in the car's own lane. Landing restores scale 1, and the jump leaves no
        // death, explosion or hit sound.
        Get<ObstructionManager>().mowPretab.Spawn(new Vector3(0, -2, -1));
        Do("wait 0.5");
        Assert.Equal(new Vector3(1, 1, 1), Find("Car").transform.localScale);
        Assert.False(CarControll.IsDie);
        Assert.False(OnScreen("bom"));
        Assert.DoesNotContain("HitMusic", output.ToString());
    }

    // Runs frames and notes which clone is placed at the top of the road, and when.
    static List<Tuple<string, float>> Spawns(float seconds)
    {
        List<Tuple<string, float>> spawns = new List<Tuple<string, float>>();
        // Steps seconds × 60 frames of 1/60 s; 11 s is 660 frames, and frame f is stamped f/60 s.
        for (int f = 1; f <= seconds * 60; f++)
        {
            Engine.Frame(1 / 60f);
            // No active clone may ever go below y = -19; it must be recycled before that.
            Assert.DoesNotContain(Engine.objects, o => o.name.EndsWith("(Clone)") && o.activeInHierarchy && o.transform.position.y < -19);
            // Any active clone at y >= 20 is recorded with the current time, once for every frame
            // it is seen there.
            spawns.AddRange(Engine.objects.Where(o => o.name.EndsWith("(Clone)") && o.activeInHierarchy && o.transform.position.y >= 20).Select(o => Tuple.Create(o.name, f / 60f)));
        }
        return spawns;
    }

    static void Every(float seconds, List<Tuple<string, float>> spawns, params string[] names)
    {
        List<float> times = spawns.Where(s => names.Contains(s.Item1)).Select(s => s.Item2).ToList();
        // At least two placements are needed for a gap to check.
        Assert.True(times.Count > 1);
        // Gaps may be 0.01 s early to 0.04 s late; for 1.3 s that is 1.29 to 1.34, about two
        // frames of lateness.
        for (int i = 1; i < times.Count; i++) Assert.InRange(times[i] - times[i - 1], seconds - 0.01f, seconds + 0.04f);
    }

    [Fact]
    public void ObstaclesCoinsAndStarsComeInTimeScrollAndAreRecycled()
    {
        Program.Boot();
        Find("Car").SetActive(false);
        Do("click StartButton", "click HelpButton");
        List<Tuple<string, float>> spawns = Spawns(11);
        // During the first 11 s, obstacles come every 1.3 s, coins every 2 s, and one star.
        Every(1.3f, spawns, "mow(Clone)", "tough(Clone)");
        Every(2f, spawns, "gold(Clone)");
        Assert.Single(spawns, s => s.Item1 == "star(Clone)");
        Do("wait 60");
        Assert.True(ButtonControll.Grade >= 400);
        // Past a distance of 400, obstacles come every second.
        Every(1f, Spawns(6), "mow(Clone)", "tough(Clone)");
        // Fewer than 20 clones exist after more than a minute, so clones are reused.
        Assert.True(Engine.objects.Count(o => o.name.EndsWith("(Clone)")) < 20);
        GameObject clone = Engine.objects.First(o => o.name.EndsWith("(Clone)") && o.activeInHierarchy && o.transform.position.y > 5);
        float y = clone.transform.position.y;
        Do("wait 0.5");
        // At speed 15, half a second moves a clone 7.5 units down; the check is to one decimal
        // place.
        Assert.Equal(y - 15 * 0.5f, clone.transform.position.y, 1);
    }

    [Fact]
    public void ACoinAddsOneAndIsSaved()
    {
        Play();
        Get<Goldmanager>().goldPretab.Spawn(new Vector3(0, 0, -1));
        Assert.Contains("♪ CoinMusic", Do("wait 0.3"));
        // The coin count is saved at once and shown with the suffix 枚.
        Assert.Equal(1, PlayerPrefs.GetInt("NumGold"));
        Assert.Equal("1枚", Text("coins"));
    }

    [Fact]
    public void AStarMakesTheCarInvincibleForFourSeconds()
    {
        Play();
        Get<StarManager>().StarPretab.Spawn(new Vector3(0, 0, -1));
        Assert.Contains("♪ StarMusic", Do("wait 0.5"));
        Assert.True(OnScreen("unmatched"));
        // Taking the star leaves the speed at 10 for now.
        Assert.Equal(10, BackGround.Speed);
        Get<ObstructionManager>().mowPretab.Spawn(new Vector3(0, -2, -1));
        Assert.DoesNotContain("HitMusic", Do("wait 0.7"));
        // Hitting an obstacle while invincible plays no hit sound, and the speed is 20 by 0.7 s
        // later.
        Assert.Equal(20, BackGround.Speed);
        Do("wait 2");
        Assert.Equal(15, BackGround.Speed);
        Assert.Equal("无敌3", Sprite("unmatched"));
        Do("wait 1");
        // About 4.2 s after the star, the speed is back to 10 and the icon is gone.
        Assert.Equal(10, BackGround.Speed);
        Assert.False(OnScreen("unmatched"));
    }

    [Fact]
    public void ACrashShowsTheResultBelow100CoinsAndTheRevivePanelFrom100()
    {
        Play();
        Crash();
        Assert.Contains("♪ HitMusic", output.ToString());
        Assert.True(OnScreen("bom"));
        Assert.Equal(0, BackGround.Speed);
        Do("wait 1");
        Assert.True(OnScreen("resultBG"));
        // Below 100 coins there is no revive offer.
        Assert.False(OnScreen("yes"));

        PlayerPrefs.SetInt("NumGold", 100);
        // Boots again in the same test, now with 100 coins saved.
        Play();
        Crash();
        Do("wait 0.5");
        Assert.True(OnScreen("yes") && OnScreen("no"));
        Assert.False(OnScreen("resultBG"));
    }

    [Fact]
    public void YesRevivesForHundredCoinsNoShowsTheResult()
    {
        PlayerPrefs.SetInt("NumGold", 200);
        Play();
        Crash();
        Do("wait 0.5", "click yes");
        // A revive costs 100 coins, puts the car back at (0, -2, -1) at speed 10, and makes it
        // invincible.
        Assert.Equal(100, PlayerPrefs.GetInt("NumGold"));
        Assert.Equal(new Vector3(0, -2, -1), At("Car"));
        Assert.Equal(10, BackGround.Speed);
        Assert.True(OnScreen("unmatched"));
        // The second death is a fall into the sea. Its revive also restores scale 1 and clears
        // IsDie.
        Do("wait 45", "click right", "click right", "wait 0.6");
        Assert.True(OnScreen("yes"));
        Do("click yes", "wait 0.5");
        Assert.Equal(0, PlayerPrefs.GetInt("NumGold"));
        Assert.Equal(new Vector3(0, -2, -1), At("Car"));
        Assert.Equal(new Vector3(1, 1, 1), Find("Car").transform.localScale);
        Assert.False(CarControll.IsDie);

        PlayerPrefs.SetInt("NumGold", 100);
        Play();
        Crash();
        Do("wait 0.5", "click no", "wait 1");
        Assert.True(OnScreen("resultBG"));
        // Declining keeps the coins and shows the result screen.
        Assert.Equal(100, PlayerPrefs.GetInt("NumGold"));
    }

    [Fact]
    public void TheResultScreenShowsTheRunAndSavesTheTopThree()
    {
        PlayerPrefs.SetInt("top1", 50);
        PlayerPrefs.SetInt("top2", 30);
        PlayerPrefs.SetInt("top3", 10);
        PlayerPrefs.SetInt("NumGold", 7);
        Play();
        Do("wait 5");
        Crash();
        int distance = ButtonControll.Grade;
        Assert.Contains("♪ ResultMusic (loop) volume 1", Do("wait 1"));
        Assert.Equal(new Vector3(0, 0, -6), At("resultBG"));
        Assert.Equal("" + distance, Text("resultDistance"));
        Assert.Equal("7", Text("resultCoins"));
        // The run beats the saved 10, so it replaces the third score; the first two stay.
        Assert.Equal(new[] { "50", "30", "" + distance }, new[] { Text("top1"), Text("top2"), Text("top3") });
        Assert.Equal(distance, PlayerPrefs.GetInt("top3"));
        Assert.Equal(50, PlayerPrefs.GetInt("top1"));
    }

    [Fact]
    public void AgainStartsANewRunAndBackTitleGoesToTheTitle()
    {
        Play();
        // Before a run ends, Again cannot be clicked, and the command prints a refusal.
        Assert.Contains("cannot click Again", Do("click Again"));
        Crash();
        Do("wait 1", "click Again");
        // Again goes straight to HelpButton and skips the title.
        Assert.True(OnScreen("HelpButton"));
        Assert.False(OnScreen("StartButton") || OnScreen("resultBG"));
        Do("click HelpButton");
        Crash();
        Do("wait 1", "click BackTitle");
        Assert.True(OnScreen("StartButton"));
        Assert.False(OnScreen("HelpButton"));
    }

    [Fact]
    public void PauseStopsEverythingBackGameResumesAndBackTitleRunsTimeAgain()
    {
        Play();
        Do("wait 1", "click Pause");
        string distance = Text("distance");
        Vector3 road = At("road");
        Do("wait 1");
        Assert.True(OnScreen("BackGame"));
        Assert.Equal(distance, Text("distance"));
        // While paused, the distance and the road stay frozen.
        Assert.Equal(road, At("road"));
        Do("click BackGame", "wait 1");
        Assert.NotEqual(distance, Text("distance"));
        Do("click Pause", "click PauseBackTitle");
        Assert.True(OnScreen("StartButton"));
        // Leaving from the pause menu sets the time scale back to 1.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EscapeQuits()
    {
        Program.Boot();
        Assert.Contains("Application.Quit", Do("key Escape"));
        // Escape prints the quit call and sets Engine.quit.
        Assert.True(Engine.quit);
    }

    [Fact]
    public void FirstStartSavesSoundOnAndReviewOffAndReviewTurnsOnOnce()
    {
        Program.Boot();
        Assert.Equal(1, PlayerPrefs.GetInt("Game_BGMusicState"));
        Assert.Equal(1, PlayerPrefs.GetInt("Game_SoundEffectState"));
        // A first boot saves both sound states as on and the review state as off.
        Assert.Equal(0, PlayerPrefs.GetInt("Game_ReviewState"));
        PlayerPrefsController.Instance.ChangeReviewState();
        PlayerPrefsController.Instance.ChangeReviewState();
        // Calling ChangeReviewState a second time leaves the review state on; it does not switch
        // back.
        Assert.Equal(ReviewState.On, PlayerPrefsController.Instance.reviewState);
        Assert.Equal(1, PlayerPrefs.GetInt("Game_ReviewState"));
    }

    [Fact]
    public void TheResultShareSharesTheRunsDistanceCappedAt9999()
    {
        Play();
        Do("wait 3");
        Crash();
        Do("wait 1");
        Assert.Contains("Share: 我刚刚在高速跳跃这个游戏中飚了" + ButtonControll.Grade + "m,我就想问还有谁。", Do("click share"));
        ButtonControll.Grade = 12000;
        // A distance above 9999 is shared as 9999.
        Assert.Contains("飚了9999m,", Do("click share"));
    }
}
