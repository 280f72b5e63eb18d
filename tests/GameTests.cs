/*
 * Exercises the loading, menu and level scripts on the stub engine and checks what they leave
 * behind: panels shown, PlayerPrefs values, texts, the time scale and the ad lines printed to the
 * captured console. The constructor resets the static state that every test shares. Open loads a
 * scene and runs its first frame, and each test then calls script methods directly or advances
 * frames with Engine.Step and Program.Wait. Parallel runs are turned off because the engine, the
 * preferences and the console are all static.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a scene as the example does, on a first run.
public class GameTests
{
    /// <summary>
    /// Captures everything printed, including the stub ad calls, so tests can search it.
    /// </summary>
    StringWriter output = new StringWriter();
    string Printed => output.ToString();
    static Mainmainu Menu => Mainmainu.instance;
    static GameManager Game => GameManager.instance;

    /// <summary>
    /// xUnit makes a new instance for each test, but statics carry over between tests. So the
    /// prefs, time scale, isNext and build hook are reset here.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        GameManager.isNext = false;
        Engine.Build = Program.Build;
    }

    /// <summary>
    /// The level number is set before the load so it is in place when the scene's first frame runs
    /// Awake and Start.
    /// </summary>
    static void Open(int scene, int level = 1)
    {
        Mainmainu.currentLevel = level;
        Engine.Load(scene);
        Engine.Step();
    }

    /// <summary>
    /// Maps were made in order 1 to 10 under levels, so level n is child n - 1.
    /// </summary>
    static Transform Map(int level)
    {
        return Game.levels.transform.GetChild(level - 1);
    }

    [Fact]
    public void LoadingBarFillsThenOpensTheMenuAtSix()
    {
        Open(0);
        Program.Wait(1.9375f);
        Assert.Equal("32 %", GameObject.FindObjectsOfType<loading>()[0].load.text);
        Program.Wait(3.9375f);
        Assert.Equal(0, Application.loadedLevel);
        Engine.Step();
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void FirstRunOpensTheMainPanelWithSoundAndOneLevel()
    {
        Open(1);
        Assert.Equal((1, 1, 0), (PlayerPrefs.GetInt("Sound"), PlayerPrefs.GetInt("Sound1"), PlayerPrefs.GetInt("LevelsCompleted")));
        Assert.Equal((Menu.SoundOn, false), (Menu.SoundBtn.GetComponent<Image>().sprite, Menu.GetComponent<AudioSource>().mute));
        Assert.Equal(1, Menu.LevelsButton.Count(b => b.interactable));
        Assert.True(Menu.mainPanel.activeSelf && !Menu.LevelSelectionPanel.activeSelf);
        Assert.Contains("ad: banner at top", Printed);
    }

    [Fact]
    public void StoredSoundOffAndLevelsShowInTheMenu()
    {
        PlayerPrefs.SetInt("Sound", 0);
        PlayerPrefs.SetInt("LevelsCompleted", 3);
        Open(1);
        Assert.Equal((Menu.musicOff, true), (Menu.musicbtn.GetComponent<Image>().sprite, Menu.GetComponent<AudioSource>().mute));
        Assert.Equal(4, Menu.LevelsButton.Count(b => b.interactable));
    }

    [Fact]
    public void MenuNavigation()
    {
        Open(1);
        Menu.play();
        Menu.playMain();
        Menu.play();
        Assert.True(Menu.LevelSelectionPanel.activeSelf && !Menu.Modespanal.activeSelf);
        Menu.Back();
        Assert.True(Menu.Modespanal.activeSelf && !Menu.LevelSelectionPanel.activeSelf);
        Menu.Back();
        Menu.Settings();
        Assert.True(Menu.mainPanel.activeSelf && Menu.SettingsPanel.activeSelf);
        Menu.Back();
        Assert.False(Menu.SettingsPanel.activeSelf);
        Assert.Contains("ad: interstitial", Printed);
    }

    [Fact]
    public void SoundAndMusicToggle()
    {
        Open(1);
        Menu.SoundsFtn();
        Menu.music();
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("Sound"), PlayerPrefs.GetInt("Sound1")));
        Assert.Equal((Menu.SoundOff, true), (Menu.SoundBtn.GetComponent<Image>().sprite, Menu.GetComponent<AudioSource>().mute));
        Menu.SoundsFtn();
        Menu.music();
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Sound"), PlayerPrefs.GetInt("Sound1")));
        Assert.Equal((Menu.musicOn, false), (Menu.musicbtn.GetComponent<Image>().sprite, Menu.GetComponent<AudioSource>().mute));
    }

    [Fact]
    public void LevelSelectionLoadsTheLevel()
    {
        Open(1);
        Menu.levelselection(3);
        Assert.True(Menu.loadingPanel.activeSelf);
        Assert.Contains("ad: level selection", Printed);
        Engine.Step();
        Assert.Equal((2, 3), (Application.loadedLevel, Mainmainu.currentLevel));
        Assert.True(Map(3).gameObject.activeSelf);
    }

    [Fact]
    public void GunShopStepsPricesAndBuys()
    {
        Open(1);
        Menu.GunSelectBtn("Prev");
        Menu.GunSelectBtn("Next");
        Engine.Step();
        Assert.Equal((1, "200", "100"), (Menu.GunActive, Menu.GunPrice.text, Menu.TotalCoins.text));
        Menu.GunSelectBtn("Next");
        PlayerPrefs.SetInt("TotalCoins", 700);
        Menu.BuyGun();
        Assert.Equal((1, 300), (PlayerPrefs.GetInt("Gun2"), PlayerPrefs.GetInt("TotalCoins")));
        Menu.GunSelectBtn("Next");
        Menu.BuyGun();
        Engine.Step();
        Assert.Equal((0, "300", "600"), (PlayerPrefs.GetInt("Gun3"), Menu.TotalCoins.text, Menu.GunPrice.text));
        for (int i = 0; i < 4; i++)
        {
            Menu.GunSelectBtn("Next");
        }
        Assert.Equal(5, Menu.GunActive);
    }

    [Fact]
    public void LinksAndRewardedVideo()
    {
        Open(1);
        Menu.Rateus();
        Menu.PrivacyPolicy();
        Menu.more();
        Menu.RewardedVideo();
        Assert.Equal(4, Printed.Split('\n').Count(l => l.StartsWith("open https://") || l.StartsWith("ad: rewarded")));
    }

    [Fact]
    public void QuitPanelAndNoQuit()
    {
        Open(1);
        Menu.Quit();
        Assert.True(Menu.QuitPanal.activeSelf);
        Menu.NoQuit();
        Assert.False(Menu.QuitPanal.activeSelf);
        Assert.Contains("ad: exit", Printed);
    }

    [Theory]
    [InlineData(1, "11000", "DinoContPanal instractionpanal", "area1")]
    [InlineData(4, "29000", "DinoContPanal instractionpanal", "area3 area4")]
    [InlineData(5, "42000", "DinoContPanal instractionpanal2", "area5 door7")]
    [InlineData(6, "100000", "DinoContPanal instractionpanal", "area1 area2 area3 area4 area5 area6")]
    [InlineData(10, "11000", "DinoContPanal", "area10")]
    public void LevelStartsAtItsPointWithItsTargetAndPanel(int level, string target, string panels, string hidden)
    {
        Open(2, level);
        Assert.Equal(level * 10, Game.PlayerPos.parent.position.x);
        Assert.Equal(Map(level).GetChild(0).position + new Vector3(0, 2.5f, 0), Game.doors[5].transform.position);
        Assert.True(Map(level).gameObject.activeSelf);
        Assert.Equal((target, "0"), (Game.Coins.text, Game.DinoCount.text));
        Assert.Equal(panels, string.Join(" ", typeof(GameManager).GetFields().Where(f => f.Name.Contains("an") && f.GetValue(Game) is GameObject o && o.activeSelf).Select(f => f.Name)));
        Assert.Equal(hidden, string.Join(" ", Engine.objects.Where(o => (o.name.StartsWith("area") || o.name.StartsWith("door")) && !o.activeSelf).Select(o => o.name)));
        Assert.Contains("ad: banner hidden", Printed);
    }

    [Fact]
    public void InstructionPanelsCloseAndPanelOneShowsTheDoor()
    {
        Open(2, 3);
        Game.start();
        Assert.False(Game.instractionpanal2.activeSelf);
        Game.instractionpanal1.SetActive(true);
        Engine.Step();
        Assert.True(Game.doors[2].GetComponent<MapMarker>().enabled);
        Assert.Equal(Game.doors[2].transform.position, Game.doors[5].transform.position);
        Game.start();
        Assert.False(Game.instractionpanal1.activeSelf);
    }

    [Fact]
    public void TargetScoreCompletesTheLevel()
    {
        Open(2, 1);
        Game.score = 11000;
        Engine.Step();
        Program.Wait(3.9375f);
        Assert.False(Game.completePanel.activeSelf);
        Engine.Step();
        Assert.True(Game.completePanel.activeSelf && !Game.DinoContPanal.activeSelf);
        Program.Wait(0.5f);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("ad: level clear", Printed);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsCompleted"));
    }

    [Theory]
    [InlineData(2, 5, 5)]
    [InlineData(10, 9, 9)]
    public void CompletingUnlocksOnlyANewLevelAndNeverPastTen(int level, int completed, int after)
    {
        PlayerPrefs.SetInt("LevelsCompleted", completed);
        Open(2, level);
        Game.score = 100000;
        Program.Wait(2);
        Assert.Equal(after, PlayerPrefs.GetInt("LevelsCompleted"));
    }

    [Fact]
    public void PauseStopsTimeAfterHalfASecondUnlessResumedBefore()
    {
        Open(2);
        Game.Puse();
        Game.Resume();
        Program.Wait(1);
        Assert.Equal(1, Time.timeScale);
        Game.Puse();
        Assert.True(Game.Pusepanal.activeSelf && !Game.DinoContPanal.activeSelf);
        Program.Wait(0.5f);
        Assert.Equal(0, Time.timeScale);
        Game.Resume();
        Assert.True(!Game.Pusepanal.activeSelf && Game.DinoContPanal.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartNextHomeAndRateUs()
    {
        Open(2, 3);
        Game.score = 5;
        Time.timeScale = 0;
        Game.Restart();
        Engine.Step();
        Assert.Equal((2, 3, 0, 1f), (Application.loadedLevel, Mainmainu.currentLevel, Game.score, Time.timeScale));
        Game.next();
        Engine.Step();
        Assert.True(Menu.LevelSelectionPanel.activeSelf);
        Open(2, 3);
        Game.Home();
        Engine.Step();
        Assert.True(Menu.mainPanel.activeSelf);
        Assert.Equal(2, Printed.Split('\n').Count(l => l == "ad: interstitial"));
        Game.RateUs();
        Assert.Contains("ad: rewarded", Printed);
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(2, true)]
    public void SmokeSlowsTimeAndLeavingItOpensTheWall(int level, bool panel)
    {
        Open(2, level);
        Collider wall = Map(level).GetChild(1).GetComponent<BoxCollider>();
        Program.smoke.SendMessage("OnTriggerEnter", wall);
        Program.smoke.SendMessage("OnTriggerExit", wall);
        Engine.Step();
        Assert.Equal((1f, false, false), (Time.timeScale, wall.isTrigger, Game.instractionpanal3.activeSelf));
        Collider player = Game.PlayerPos.parent.GetComponent<Collider>();
        Program.smoke.SendMessage("OnTriggerEnter", player);
        Engine.Step();
        Assert.Equal((0.5f, panel), (Time.timeScale, Game.instractionpanal3.activeSelf));
        Program.smoke.SendMessage("OnTriggerExit", player);
        Engine.Step();
        Assert.False(Program.smoke.activeSelf || Program.smoke.GetComponent<MapMarker>().enabled);
        Assert.True(wall.isTrigger);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void SoundSettingMutesEverySourceInALevel(int sound, bool muted)
    {
        PlayerPrefs.SetInt("Sound", sound);
        Open(2);
        Assert.Equal(muted, Game.PlayerPos.parent.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void FailPanelStopsTimeWithTheFailAd()
    {
        Open(2);
        Game.gameObject.SendMessage("FailPanal", null);
        Assert.True(Game.FailPanel.activeSelf && !Game.DinoContPanal.activeSelf);
        Program.Wait(0.5f);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("ad: level fail", Printed);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void WaterScrollsAtItsRate(bool bump)
    {
        Mainmainu.currentLevel = 1;
        Engine.Load(2);
        ScrollingUVs water = GameObject.FindObjectsOfType<ScrollingUVs>()[0];
        water.uvAnimationRate = new Vector2(0.5f, 0.25f);
        water.ScrollBump = bump;
        Program.Wait(2);
        Assert.Equal(new Vector2(1, 0.5f), Program.water.GetTextureOffset("_MainTex"));
        Assert.Equal(bump ? new Vector2(1, 0.5f) : Vector2.zero, Program.water.GetTextureOffset("_BumpMap"));
    }
}
