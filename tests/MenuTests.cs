using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>Restarts with these PlayerPrefs stored, and waits for the main menu.</summary>
    static void StartWith(params (string key, int value)[] prefs)
    {
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
        Restart();
        Do("run 1");
    }

    static bool[] Unblocked() => Enumerable.Range(1, 6).Select(i => Find("btnDay" + i).GetComponent<UnityEngine.UI.Button>().enabled).ToArray();

    [Fact]
    public void DailyCycleAdvancesOncePerDayEvenInALaterMonth()
    {
        StartWith(("DAYLATE", 0), ("MONTHLATE", 0), ("DAYCOUNT", 1));
        Restart();
        Do("run 1");
        Assert.Equal(2, PlayerPrefs.GetInt("DAYCOUNT"));
        Assert.Equal(new[] { false, true, false, false, false, false }, Unblocked());
    }
}
