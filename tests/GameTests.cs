/*
 * Plays the game end to end through Host.Do commands ("wait", "click", "key", "slide", "enter")
 * and asserts on the active scene, PlayerPrefs keys, UI texts, object presence and captured
 * console output. The constructor clears saved prefs, time scale and audio pause, then calls
 * Host.Start, so every test begins at a first launch. Helpers wrap scene loading with a short
 * wait, set CurrentLevel before loading the Level scene, and step single frames until the cart
 * reaches named track sections. Output redirects Console around a batch of commands so tests can
 * check what the game prints. Many assertions sit between fixed waits, so the wait lengths bracket
 * the game's own delays.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZenFulcrum.Track;

// Each test starts the game afresh, as a phone would, and plays it through the host's commands.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new GameTests for each test, so this runs before every one. Prefs are cleared
    /// so first-launch defaults get written again. timeScale and the audio pause are reset because
    /// Pause and Sound leave them at 0 and true.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AudioListener.pause = false;
        Host.Start();
    }

    /// <summary>
    /// Runs the commands in the given order, each parsed by Host.Do.
    /// </summary>
    static void Do(params string[] commands) => Array.ForEach(commands, Host.Do);
    static GameObject Find(string name) => GameObject.Find(name);
    static string Text(string name) => Find(name).GetComponent<Text>().text;
    static string Scene => SceneManager.GetActiveScene().name;
    static int Pref(string key) => PlayerPrefs.GetInt(key);
    /// <summary>
    /// The cart is the first child of the player object. The property throws if GameManager.Player
    /// is null or has no child.
    /// </summary>
    static TrackCart Cart => GameManager.Player.transform.GetChild(0).GetComponent<TrackCart>();
    /// <summary>
    /// Returns whatever GameManager FindObjectOfType hands back first; the cast throws if the
    /// result is not a GameManager.
    /// </summary>
    static GameManager Manager => (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // The short wait lets the loaded scene run before the test inspects it.
        Do("wait 0.04");
    }

    static void Play(int level)
    {
        // CurrentLevel chooses which level the Level scene builds.
        PlayerPrefs.SetInt("CurrentLevel", level);
        Load("Level");
        // Seven seconds passes the start-up delay; LevelStartBuilds… shows control arriving
        // between 5.9 and 6.1 s.
        Do("wait 7");
    }

    static void RideTo(params string[] sections)
    {
        // Steps one frame at a time until the cart's section has one of the given names. It gives
        // up silently after 10000 frames, so callers' later asserts catch a cart that never
        // arrived.
        for (int i = 0; i < 10000 && !sections.Contains(Cart.CurrentTrack.name); i++) Engine.Frame();
    }

    static string Output(params string[] commands)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // The finally puts the real console back even when a command throws, so later tests do not
        // write into this buffer.
        try { Do(commands); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void SplashShowsForThreeAndAHalfSecondsThenTheMenu()
    {
        // Waits of 3.4 s and then 3.6 s in total bracket the switch to the menu at 3.5 s.
        Do("wait 3.4");
        Assert.Equal("Splash", Scene);
        Do("wait 0.2");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void FirstLaunchWritesTheDefaultsOnce()
    {
        Load("MainMenu");
        // A fresh launch stores car1 1, car 1, soundOnOff 0 and VolumeLevel 0.5. The reload below
        // shows that a changed car survives, so defaults are written only when missing.
        Assert.Equal((1, 1, 0, 0.5f), (Pref("car1"), Pref("car"), Pref("soundOnOff"), PlayerPrefs.GetFloat("VolumeLevel")));
        PlayerPrefs.SetInt("car", 2);
        Load("MainMenu");
        Assert.Equal(2, Pref("car"));
    }

    [Fact]
    public void SoundToggleIsSavedAndKeptByTheShowroom()
    {
        Load("MainMenu");
        Do("click Sound");
        // soundOnOff 1 goes with AudioListener.pause true, and the button swaps to the "sound off"
        // sprite.
        Assert.Equal((true, 1, "sound off"), (AudioListener.pause, Pref("soundOnOff"), Find("Sound").GetComponent<Image>().overrideSprite.name));
        Do("click Play");
        Assert.True(AudioListener.pause);
        // Escape leaves the showroom back to the menu, where a second Sound click unmutes and
        // stores 0.
        Do("key Escape", "click Sound");
        Assert.Equal((false, 0), (AudioListener.pause, Pref("soundOnOff")));
    }

    [Fact]
    public void ResetWipesProgressAndWritesTheDefaults()
    {
        Load("MainMenu");
        PlayerPrefs.SetInt("Coin", 500);
        PlayerPrefs.SetInt("LevelCompleted", 3);
        PlayerPrefs.SetInt("car", 2);
        Do("click Reset");
        Assert.Equal((0, 0, 1, 1), (Pref("Coin"), Pref("LevelCompleted"), Pref("car"), Pref("car1")));
    }

    [Fact]
    public void ExitPanelTogglesIgnoresMenuTapsAndQuits()
    {
        Load("MainMenu");
        Do("key Escape");
        Assert.NotNull(Find("ExitPanel"));
        // While the exit panel is open, menu taps do nothing: Play keeps the scene and MoreGames
        // prints no Open URL line.
        Assert.DoesNotContain("Open URL", Output("click Play", "click MoreGames"));
        Assert.Equal("MainMenu", Scene);
        Do("click Cancel");
        Assert.Null(Find("ExitPanel"));
        // The first Escape opens the panel and the second closes it.
        Do("key Escape", "key Escape");
        Assert.Null(Find("ExitPanel"));
        Do("key Escape", "click Quit");
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void MoreGamesOpensTheStoreFromMenuAndLevel()
    {
        const string store = "Open URL: https://play.google.com/store/apps/developer";
        Load("MainMenu");
        // Contains matches a substring, so only the start of the store line is pinned.
        Assert.Contains(store, Output("click MoreGames"));
        Play(1);
        Assert.Contains(store, Output("click Pause", "click MoreGames"));
    }

    [Fact]
    public void ShowroomBrowsesCarsOneToFour()
    {
        Load("Vehicleselect");
        // The showroom opens on car 1, the first, so Prev is disabled.
        Assert.False(Find("Prev").GetComponent<Button>().interactable);
        Do("click Next");
        // With default prefs car 2 is locked and costs 1000.
        Assert.Equal(("car 2", true, "1000"), (Find("Car").GetComponent<Image>().overrideSprite.name, Find("Lock").GetComponent<Image>().enabled, Text("Cost")));
        // Three more Next clicks from car 2 would pass car 4, so this checks that browsing stops
        // at 4. The brakes bar width is read only after the 3 s wait.
        Do("click Next", "click Next", "click Next", "wait 3");
        Assert.Equal("car 4", Find("Car").GetComponent<Image>().overrideSprite.name);
        Assert.False(Find("Next").GetComponent<Button>().interactable);
        Assert.InRange(Find("BrakesBar").GetComponent<Image>().rectTransform.sizeDelta.x, -30, -25);
    }

    [Fact]
    public void BuyingSpendsCoinsOrOpensTheStore()
    {
        PlayerPrefs.SetInt("Coin", 1500);
        Load("Vehicleselect");
        Do("click Next", "click Buy");
        // 1500 − 1000 = 500 coins left. car2 is stored as owned, the Coins text follows, and the
        // Buy button goes away.
        Assert.Equal((500, 1, "500"), (Pref("Coin"), Pref("car2"), Text("Coins")));
        Assert.Null(Find("Buy"));
        Do("click Next", "click Buy");
        // Car 3 with only 500 coins: nothing is spent or unlocked, and the store panel opens
        // instead.
        Assert.Equal((500, 0), (Pref("Coin"), Pref("car3")));
        Assert.NotNull(Find("StorePanel"));
        Do("click Prev", "click Store");
        Assert.NotNull(Find("StorePanel"));
    }

    [Fact]
    public void EquipsOnlyAnOwnedCar()
    {
        PlayerPrefs.SetInt("car2", 1);
        Load("Vehicleselect");
        Do("click Next", "click Equip");
        Assert.Equal((2, "EQUIPPED"), (Pref("car"), Text("EquipText")));
        Do("click Next");
        Assert.False(Find("Equip").GetComponent<Button>().interactable);
        ((CarSelection)UnityEngine.Object.FindObjectOfType(typeof(CarSelection))).Equip();
        // Equip is called directly, past the disabled button, and the equipped car stays 2 because
        // car 3 is not owned.
        Assert.Equal(2, Pref("car"));
    }

    [Fact]
    public void ShowroomAndGridNavigate()
    {
        Load("Vehicleselect");
        Do("click Drive");
        Assert.Equal("LevelSelection", Scene);
        Do("click Back", "wait 0.2");
        Assert.Equal("Vehicleselect", Scene);
        // Escape on the level grid returns to the showroom rather than the menu.
        Do("click Drive", "key Escape");
        Assert.Equal("Vehicleselect", Scene);
        Do("key Escape");
        Assert.Equal("MainMenu", Scene);
        // Play from the menu opens the showroom, whose Back button returns to the menu.
        Do("click Play", "click Back");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void GridUnlocksUpToLevelCompletedOnTwoPages()
    {
        // With 11 levels completed, the first page ends before 11_Level. The second page enables
        // 12 but not 13 and is the last page.
        PlayerPrefs.SetInt("LevelCompleted", 11);
        Load("LevelSelection");
        Assert.Null(Find("11_Level"));
        Do("click NextPage");
        Assert.Null(Find("1_Level"));
        Assert.True(Find("12_Level").GetComponent<Button>().interactable);
        Assert.False(Find("13_Level").GetComponent<Button>().interactable);
        Assert.False(Find("NextPage").GetComponent<Button>().interactable);
        Do("click PrevPage");
        Assert.NotNull(Find("1_Level"));
        Assert.False(Find("PrevPage").GetComponent<Button>().interactable);
    }

    [Fact]
    public void PickingALevelSavesItAndLoadsTheLevel()
    {
        PlayerPrefs.SetInt("LevelCompleted", 2);
        Load("LevelSelection");
        ((LevelSelection)UnityEngine.Object.FindObjectOfType(typeof(LevelSelection))).bttnDown(new BaseEventData());
        // A bare event sent to the first LevelSelection found leaves the scene on the grid and
        // CurrentLevel at 0.
        Do("wait 0.1");
        Assert.Equal(("LevelSelection", 0), (Scene, Pref("CurrentLevel")));
        Do("click 3_Level");
        // With LevelCompleted 2, level 3 is playable, and clicking it stores 3 and loads Level.
        Assert.Equal(("Level", 3), (Scene, Pref("CurrentLevel")));
    }

    [Fact]
    public void LevelStartBuildsTheLevelBoardsAndGivesControlAfterSixSeconds()
    {
        PlayerPrefs.SetInt("car", 3);
        PlayerPrefs.SetInt("CurrentLevel", 2);
        Load("Level");
        Do("wait 5.9");
        // At 5.9 s there is no Throttle yet, though Passenger1 already sits on Seat1 and the
        // engine follows the car pref (3).
        Assert.Null(Find("Throttle"));
        Assert.Equal("Seat1", Find("Passenger1").transform.parent.name);
        Assert.NotNull(Find("Car3Engine"));
        Assert.Null(Find("Car1Engine"));
        Do("wait 0.2");
        Assert.NotNull(Find("Throttle"));
        // At 6.1 s control has appeared, and level 2's timer reads 94.
        Assert.Equal("94", Text("Timer"));
        Assert.NotNull(Find("Stop1"));
    }

    [Fact]
    public void SpeedingFailsTheLevel()
    {
        Play(1);
        Do("slide Throttle 8");
        Assert.Equal("Limit Speed : 60", Text("Warning"));
        Do("wait 4");
        // Throttle 8 shows as Speed 80 after 4 s, over level 1's posted limit of 60. The cart is
        // then disabled, and the failure message is up within 3 more seconds.
        Assert.Equal("Speed: 80", Text("Speed"));
        Assert.False(Cart.enabled);
        Do("wait 3");
        Assert.Equal("MIND THE SPEED LIMITS", Text("Message"));
        // A second failure would still be waiting to show its panel and ad when the level restarts.
        Assert.DoesNotContain("not ready", Output("click Retry"));
    }

    [Theory]
    [InlineData("Above20", 1, true)]
    [InlineData("Between30And70", 2.5, true)]
    [InlineData("Fork", 10, false)]
    public void EachKindOfLimitIsKept(string section, float speed, bool fails)
    {
        Play(1);
        Do("slide Throttle 5");
        RideTo(section);
        // Half a second lets the new speed be checked before GameFinish is read.
        Do("slide Throttle " + speed, "wait 0.5");
        Assert.Equal(fails, GameManager.GameFinish);
    }

    [Theory]
    [InlineData("1", "BranchB")]
    [InlineData("1 -1", "BranchA")]
    [InlineData("1 0", "BranchB")]
    public void TrackChangeSliderPicksTheBranch(string slides, string branch)
    {
        Play(1);
        Do("slide Throttle 5");
        RideTo("Above20");
        Assert.Equal("Change Track", Text("Notice"));
        // Whatever sequence is slid, the slider springs back to 0. A lone 1 and a 1 then 0 both
        // give BranchB, while 1 then −1 gives BranchA.
        foreach (string value in slides.Split(' ')) Do("slide TrackChangeSlider " + value);
        Assert.Equal(0, Find("TrackChangeSlider").GetComponent<Slider>().value);
        RideTo("BranchA", "BranchB");
        Assert.Equal(branch, Cart.CurrentTrack.name);
    }

    [Fact]
    public void StopParksOnceInsideAndHaltedAndBoardsItsPassengers()
    {
        Play(2);
        Do("slide Throttle 5");
        RideTo("FirstStop");
        // Halting at FirstStop without entering Stop1 counts nothing.
        Do("slide Throttle 0", "wait 0.5");
        Assert.Equal(0, Pref("parkcount"));
        Do("slide Throttle 5", "enter Stop1", "wait 0.5");
        // Being inside Stop1 while still moving counts nothing either.
        Assert.Equal(0, Pref("parkcount"));
        Do("slide Throttle 0");
        // Halting while inside counts one park and takes the throttle away.
        Assert.Equal(1, Pref("parkcount"));
        Assert.Null(Find("Throttle"));
        Do("wait 4.6");
        Assert.Equal("Seat3", Find("Passenger3").transform.parent.name);
        Assert.NotNull(Find("Stop2"));
        // Halting again after boarding leaves parkcount at 1, so a stop counts once.
        Do("slide Throttle 0", "wait 1");
        Assert.Equal(1, Pref("parkcount"));
    }

    [Fact]
    public void PassengersWaveAboveSevenAndQuietenBelowFive()
    {
        Play(1);
        string[] riders = { "Passenger1", "Passenger2", "Seat1", "Seat2" };
        // Throttle 8, above seven, starts the handfly animation and at least one rider's audio.
        // Throttle 4, below five, silences them all.
        Do("slide Throttle 8", "wait 2.1");
        Assert.True(Find("Passenger1").GetComponent<Animation>()["handfly"].speed > 0);
        Assert.Contains(riders, r => Find(r).GetComponent<AudioSource>().isPlaying);
        Do("slide Throttle 4", "wait 2.1");
        Assert.DoesNotContain(riders, r => Find(r).GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void LastStopCompletesTheLevelWithScoreAndCoins()
    {
        PlayerPrefs.SetInt("Coin", 100);
        Play(1);
        Do("slide Throttle 5", "enter Marker");
        RideTo("FirstStop");
        Do("enter Stop1", "slide Throttle 0", "wait 6.5");
        int time = int.Parse(Text("TimeScore").Split(' ')[1]);
        // Score is 500 plus 10 per second left, read from the second word of TimeScore. For
        // example, 40 left gives Score 900 and, from 100 starting coins, 100 + 100 + 400 = 600
        // coins.
        Assert.Equal("Score: " + (500 + 10 * time), Text("Score"));
        Assert.Equal((200 + 10 * time, 1), (Pref("Coin"), Pref("LevelCompleted")));
        // Riders leave the cart at the end: off their seats, onto the exit spots.
        AIBehave rider = Find("Passenger1").GetComponent<AIBehave>();
        Assert.Equal(("Exit1", "Station"), (rider.Target.name, rider.transform.parent.name));
        Do("click Next");
        // Next stays in the Level scene and moves CurrentLevel to 2.
        Assert.Equal(("Level", 2), (Scene, Pref("CurrentLevel")));
    }

    [Theory]
    [InlineData(3, 2, 3)]
    [InlineData(19, 20, 19)]
    public void OnlyTheNextUnplayedLevelUnlocksAnotherUpToTwenty(int completed, int level, int after)
    {
        PlayerPrefs.SetInt("LevelCompleted", completed);
        Play(level);
        GameManager m = Manager;
        // Setting the covered count one short of the total lets this single parkingCovered call
        // finish the level without riding. The 6 s wait covers the delay before the score panel.
        m.ParkingAreaCovered = m.TotalParkingArea - 1;
        m.StartCoroutine(m.parkingCovered(Find("Stop1")));
        Do("wait 6");
        Assert.NotNull(Find("Score"));
        // Neither row raises the count: replaying level 2 with 3 done keeps 3, and finishing 20
        // with 19 done keeps 19.
        Assert.Equal(after, Pref("LevelCompleted"));
    }

    [Fact]
    public void PauseMutesAndStopsTimeResumeRestoresBoth()
    {
        Play(1);
        Do("click Pause");
        // Pause sets timeScale and the GameManager's audio volume to 0; Resume puts both back to
        // 1.
        Assert.Equal((0f, 0f), (Time.timeScale, Find("GameManager").GetComponent<AudioSource>().volume));
        Assert.NotNull(Find("Resume"));
        Do("click Resume");
        Assert.Equal((1f, 1f), (Time.timeScale, Find("GameManager").GetComponent<AudioSource>().volume));
        Assert.NotNull(Find("Throttle"));
    }

    [Fact]
    public void TimerRunsOutIntoTheTimeUpPanel()
    {
        Play(1);
        Do("wait 73.5");
        // The timer reads 0 after 73.5 s, but the TimeUp panel appears only within the next
        // second, and time stops with it.
        Assert.Equal("0", Text("Timer"));
        Assert.Null(Find("TimeUp"));
        Do("wait 1");
        Assert.NotNull(Find("TimeUp"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TutorialHintsShowUntilFourShowings()
    {
        PlayerPrefs.SetInt("check", 2);
        Play(1);
        Assert.NotNull(Find("SpeedUpHint"));
        Play(2);
        Do("enter Marker");
        // Starting from check 2, the SpeedUpHint showing and then the SlowDownHint showing bring
        // check to 4.
        Assert.Equal((true, 4), (Find("SlowDownHint") != null, Pref("check")));
        Do("wait 4.1");
        Assert.Null(Find("SlowDownHint"));
        Play(1);
        // Once check is 4, level 1 shows no hint and the count stays.
        Assert.Equal((false, 4), (Find("SpeedUpHint") != null, Pref("check")));
    }

    [Fact]
    public void InterstitialsAlternateBetweenPartners()
    {
        Play(1);
        string output = Output("click Pause", "click Resume", "click Pause", "click Resume");
        // After trimming, the sixth character from the end of each Ad request line names the
        // partner. Two pauses give A, then B.
        Assert.Equal(new[] { "A", "B" }, output.Split('\n').Where(l => l.StartsWith("Ad request")).Select(l => l.Trim()[^6..^5]));
    }
}
