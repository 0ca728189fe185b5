/*
 * Runs the host in-process and checks the game through its printed status lines, the active scene
 * objects and static state. Pick redirects console input and output so that every later line the
 * program prints lands in log, and Run feeds commands straight to Program.Run. A scene load clears
 * only the scene, behaviours and coroutines, so Time.time, Time.timeScale, PlayerPrefs and the
 * static flags keep whatever earlier code in the process set.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Each test starts the program with its inspector values and picks level 1.
public class GameManagerTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own log, and Logged counts
    /// across every pick within one test.
    /// </summary>
    StringWriter log = new StringWriter();

    // The HUD texts as the program last printed them.
    string Hud => log.ToString().Split("HUD ")[^1].Split(" |")[0];

    void Pick(string values = "3 5 20")
    {
        // An empty reader ends Main's read loop at once, so commands arrive only through Run.
        Console.SetIn(new StringReader(""));
        Console.SetOut(log);
        Program.Main(values.Split(' '));
        Run("pick 1");
    }

    void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }

    /// <summary>
    /// GameObject.Find matches only active objects, so a panel turned off counts as not shown.
    /// </summary>
    bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// Two occurrences split the log into three pieces, giving 2.
    /// </summary>
    int Logged(string text) => log.ToString().Split(text).Length - 1;

    [Fact]
    public void LevelStartsFromInspectorValues()
    {
        Pick("4 6 20");
        Run("esc", "click retry");
        // Arguments 4 6 20 mean 4 bottles and 6 bullets, and the HUD prints bullets first, hence 6
        // 4 20.
        Assert.Equal("6 4 20", Hud);
        Assert.False(Shown("Gameover") || Shown("Levelcomplete") || Shown("Levelpause") || Shown("gunfirep"));
        Assert.True(Shown("player") && Shown("ad") && Time.timeScale == 1);
    }

    [Fact]
    public void TimerShowsFlooredTimeAndStopsUnderPanel()
    {
        Pick();
        // Pick's frame plus 151 wait frames make 152 frames, about 2.53 s, which fits 17 as the
        // floor of the roughly 17.47 s left from 20.
        Run("wait 2.5");
        Assert.True(Hud == "5 3 17" && GameManager.ispp);
        Run("isbullet", "wait 3");
        Assert.True(Shown("Gameover") && Hud == "5 3 17" && !GameManager.ispp);
    }

    [Fact]
    public void ShotShowsMuzzleFlash()
    {
        Pick();
        // shot and wait 0.25 run 17 frames, about 0.28 s; the next wait adds 7 frames, reaching
        // 0.4 s.
        Run("shot", "wait 0.25");
        Assert.True(Shown("gunfirep") && Gun.isper);
        Run("wait 0.1");
        Assert.False(Shown("gunfirep") || Gun.isper);
    }

    [Fact]
    public void BackKeyPausesWithOneAdUnlessLevelIsOver()
    {
        Pick();
        Run("esc", "esc");
        Assert.True(Shown("Levelpause") && Time.timeScale == 0 && Logged("ad would") == 1);
        Run("click Resume", "isbullet", "wait 2", "esc");
        Assert.False(Shown("Levelpause") || Time.timeScale == 0 || Logged("ad would") > 2);
    }

    [Fact]
    public void PauseButtonShowsAdEachTimeAndResumeRuns()
    {
        Pick();
        Run("click ispusegame", "click ispusegame");
        Assert.True(Shown("Levelpause") && Time.timeScale == 0 && Logged("ad would") == 2);
        Run("click Resume", "wait 2");
        Assert.False(Shown("Levelpause") || Time.timeScale == 0);
        Assert.Equal("5 3 17", Hud);
    }

    [Fact]
    public void GameOverWhenTimeRunsOutOrGunIsOut()
    {
        Pick();
        // Counting from the isbullet frame, this reaches 56 frames (about 0.93 s); the next two
        // waits reach 105 frames (1.75 s) and 112 frames (about 1.87 s).
        Run("isbullet", "wait 0.9");
        Assert.True(Shown("player"));
        Run("wait 0.8");
        Assert.False(Shown("player") || Shown("Gameover"));
        Run("wait 0.1");
        Assert.True(Shown("Gameover"));
        // The log is not reset, so the later ad count includes the first game over.
        Pick("3 5 1.5");
        Run("wait 3");
        Assert.True(Shown("Gameover") && Logged("ad would") == 2);
    }

    [Fact]
    public void LastBottleCompletesLevel()
    {
        Pick("2 5 20");
        // Two hit frames and 73 wait frames make 1.25 s; the next wait's 31 frames reach about
        // 1.77 s.
        Run("hit", "hit", "wait 1.2");
        Assert.False(Shown("player") || Shown("Levelcomplete"));
        Run("wait 0.5");
        Assert.True(Shown("Levelcomplete") && !Shown("Gameover") && Logged("ad would") == 1);
    }

    [Fact]
    public void HitPlaysSoundUnlessMuted()
    {
        Pick();
        Run("pref SOUND_MUTE 1", "hit", "pref SOUND_MUTE 0", "hit");
        // The AudioSource is not a GameObject, so its name reaches the log only through Play's
        // line, and the count equals the number of plays.
        Assert.True(Logged("bottlehit") == 1 && !Hit_Normal.ishit);
    }

    [Fact]
    public void HomeLoadsMenu()
    {
        Pick();
        Run("esc", "click home");
        Assert.True(Application.loadedLevel == 0 && Time.timeScale == 1);
    }

    [Fact]
    public void RetryResetsCounters()
    {
        Pick();
        Run("shot", "hit", "click retry");
        // retry reloads scene 1, whose builder makes a new GameManager from the same inspector
        // values.
        Assert.True(Application.loadedLevel == 1 && Hud == "5 3 20");
    }

    [Fact]
    public void NextLevelSavesHighestReached()
    {
        Pick("1 5 20");
        // pref writes the in-memory PlayerPrefs directly, setting the reached level before
        // nextlevel runs.
        Run("hit", "wait 3", "pref Levelcc 1", "click nextlevel", "wait 2");
        Assert.True(Shown("player") && Shown("Lv2") && !Shown("Lv1") && PlayerPrefs.GetInt("Levelcc", 0) == 2);
        Run("pref Levelcc 3", "click nextlevel");
        Assert.True(Shown("Lv3") && !Shown("Lv2") && PlayerPrefs.GetInt("Levelcc", 0) == 3);
    }
}
