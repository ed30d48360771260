/*
 * Checks the main menu on fresh launches: the six-day daily reward cycle and its claim, the panels
 * that pause and resume time, and the exit, rating and ranking buttons. It also checks buying mode
 * unlocks with coins and the scene and map each mode loads. StartWith seeds PlayerPrefs and
 * relaunches, and Restart relaunches to show what survives across launches.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    /// <summary>
    /// Element i holds whether btnDay(i+1) is enabled.
    /// </summary>
    static bool[] Unblocked() => Enumerable.Range(1, 6).Select(i => Find("btnDay" + i).GetComponent<UnityEngine.UI.Button>().enabled).ToArray();

    [Fact]
    public void DailyCycleAdvancesOncePerDayEvenInALaterMonth()
    {
        StartWith(("DAYLATE", 0), ("MONTHLATE", 0), ("DAYCOUNT", 1));
        // Two launches on the same day take the count from 1 only to 2.
        Restart();
        Do("run 2");
        Assert.Equal(2, PlayerPrefs.GetInt("DAYCOUNT"));
        Assert.Equal(new[] { false, true, false, false, false, false }, Unblocked());

        // Last played on a higher day in a month numbered after this one: a month of the year before.
        StartWith(("DAYLATE", 31), ("MONTHLATE", System.DateTime.Now.Month % 12 + 1));
        // In March, for example, MONTHLATE is stored as 4, and the count still advances from 2 to
        // 3.
        Assert.Equal(3, PlayerPrefs.GetInt("DAYCOUNT"));
    }

    static void AssertPaused(bool paused)
    {
        // Checks the pause flag and timeScale together: 0 when paused, 1 otherwise.
        Assert.Equal(paused, Logic.isPause);
        Assert.Equal(paused ? 0f : 1f, Time.timeScale);
    }

    [Fact]
    public void PanelsPauseAndCloseExitQuitsRatingOpensGameLink()
    {
        Do("run 2");
        // The banner shows on the menu and is hidden once the modes panel opens.
        Assert.True(Logged("Ads: banner shown"));
        Do("click btnPlay");
        Assert.True(Shown("PanelModes") && Shown("CoinHUD"));
        Assert.True(Logged("Ads: banner hidden"));
        AssertPaused(true);
        Do("click btnBackMode");
        Assert.False(Shown("PanelModes") || Shown("CoinHUD"));
        AssertPaused(false);

        Do("click btnOptions");
        Assert.True(Shown("PanelOptions"));
        AssertPaused(true);
        Do("click btnBackOptions");
        Assert.False(Shown("PanelOptions"));
        AssertPaused(false);

        // btnNo closes the exit panel and leaves time running; btnYes quits.
        Do("click btnExit", "click btnNo");
        Assert.False(Shown("PanelExit"));
        AssertPaused(false);
        Do("click btnExit", "click btnYes");
        Assert.True(Logged("Application.Quit") && Host.quit);

        PlayerPrefs.SetString("linkgame", "http://game.example/page");
        // Rating opens whatever URL the linkgame pref holds at the moment of the click.
        Do("click btnRating");
        Assert.True(Logged("Application.OpenURL: http://game.example/page"));
    }

    [Fact]
    public void RankingSumsBestScoresAndReportsThem()
    {
        StartWith(("BESTSCOREMODE0", 100), ("BESTSCOREMODE9", 250), ("BESTSCOREMODE10", 999), ("BESTSCOREMODE88", 40));
        // Modes 0 and 9 sum into SINGLE (100 + 250 = 350), and mode 10 is counted nowhere. Mode 88
        // alone makes ENDLESS, and TOTAL is 350 + 40 = 390; each value is reported to its own
        // board.
        Do("click btnRanking");
        Assert.Equal(350, PlayerPrefs.GetInt("SINGLE"));
        Assert.Equal(40, PlayerPrefs.GetInt("ENDLESS"));
        Assert.Equal(390, PlayerPrefs.GetInt("TOTAL"));
        Assert.True(Logged("Leaderboard: report 350 to board-single"));
        Assert.True(Logged("Leaderboard: report 40 to board-endless"));
        Assert.True(Logged("Leaderboard: report 390 to board-total"));
        Assert.True(Logged("Leaderboard: UI shown"));
    }

    [Fact]
    public void DailyClaimAddsCoinsMarksTheDayAndClearsTheOthers()
    {
        StartWith(("DAY2", 1));
        Assert.True(Shown("PanelDaily"));
        // Claiming day 1 adds 50 coins, sets DAY1 and clears the stored DAY2 flag; a second click
        // adds nothing.
        Do("click btnDay1");
        Assert.Equal(50, CoinManager.Instance.coins);
        Assert.Equal(1, PlayerPrefs.GetInt("DAY1"));
        Assert.Equal(0, PlayerPrefs.GetInt("DAY2"));
        Assert.True(Shown("blockDay1"));
        Do("click btnDay1", "click btnCloseDaily");
        Assert.Equal(50, CoinManager.Instance.coins);
        Assert.False(Shown("PanelDaily"));

        // After a claim, the next launch shows neither the daily panel nor its button.
        Restart();
        Do("run 2");
        Assert.False(Shown("PanelDaily") || Shown("btnDaily"));
    }

    [Fact]
    public void DailyCycleWrapsFromSixToOne()
    {
        // From day 6 the count wraps to 1, leaving btnDay1 as the only enabled day.
        StartWith(("DAYLATE", 0), ("DAYCOUNT", 6));
        Assert.Equal(1, PlayerPrefs.GetInt("DAYCOUNT"));
        Assert.Equal(new[] { true, false, false, false, false, false }, Unblocked());
    }

    [Fact]
    public void ModesUnlockWithCoinsKeepTheUnlockAndLoadTheLevel()
    {
        StartWith(("COIN", 150));
        // With 150 coins, mode 2 is refused with no coins spent, while mode 1 costs 100 and leaves
        // 50; mode 0 starts unlocked. The unlock survives a relaunch and then loads scene 2 with
        // map 1.
        Do("click btnPlay", "click btnMode2");
        Assert.True(Shown("NotEnoughCoin"));
        Assert.Equal(150, CoinManager.Instance.coins);
        Assert.True(Shown("lock2"));
        Assert.False(Shown("lock0"));
        Do("click btnMode1");
        Assert.Equal(50, CoinManager.Instance.coins);
        Assert.False(Shown("lock1"));

        Restart();
        Do("run 2", "click btnPlay");
        Assert.False(Shown("lock1"));
        Assert.True(Shown("lock2"));
        Do("click btnMode1", "run 0.1");
        Assert.Equal(2, Host.sceneIndex);
        Assert.Equal(1, Logic.mapIndex);
    }

    [Fact]
    public void EndlessLoadsSceneThreeWithMapEightyEight()
    {
        Do("run 2", "click btnPlay", "click btnEndless", "run 0.1");
        Assert.Equal(3, Host.sceneIndex);
        Assert.Equal(88, Logic.mapIndex);
    }

    [Fact]
    public void WatchVideoPanelPausesAndResumes()
    {
        Do("run 2", "click btnWatchVideo");
        Assert.True(Shown("PanelWatchVideo") && Shown("CoinHUD"));
        AssertPaused(true);
        Do("click btnCloseVideo");
        Assert.False(Shown("PanelWatchVideo"));
        AssertPaused(false);
    }

    [Fact]
    public void FakerHandsOffToTheMenuAfterAQuarterSecond()
    {
        // Scene 4 must still be loaded at 0.2 seconds and must hand over to scene 1 by 0.3.
        Do("run 1", "scene 4", "run 0.2");
        Assert.Equal(4, Host.sceneIndex);
        Do("run 0.1");
        Assert.Equal(1, Host.sceneIndex);
    }
}
