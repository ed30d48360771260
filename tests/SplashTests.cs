/*
 * Checks the launch path from splash to menu, both offline and against a loopback server that
 * serves the remote config. It also checks the date test that turns the fake flag off.
 * OnlineSplashTests routes HttpClient's default proxy through LoopbackServer and points LINK_JSON
 * at its config path; GameTest.Dispose clears that variable.
 */
using Xunit;

public class SplashTests : GameTest
{
    [Fact]
    public void FirstStartOfflineReachesMenuWithDefaultAdsAndSecondStartIsNotFirst()
    {
        // On an offline first launch, the menu is reached within a second with the default ad ids,
        // and TheFirstPlayGame is stored as 1.
        Do("run 1");
        Assert.Equal(1, UnityEngine.Host.sceneIndex);
        Assert.True(Logged("Ads: banner load banner-default"));
        Assert.True(Logged("Ads: interstitial load interstitial-default"));
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("TheFirstPlayGame"));
        Assert.True(AllInOne.Instance.isTheFirstPlayGame);

        // A stored fake flag alone makes isFake true on the next launch, which no longer counts as
        // the first.
        UnityEngine.PlayerPrefs.SetInt("fake", 1);
        UnityEngine.PlayerPrefs.Save();
        Restart();
        Do("run 1");
        Assert.False(AllInOne.Instance.isTheFirstPlayGame);
        Assert.True(AllInOne.Instance.isFake);
    }
}

public class OnlineSplashTests : GameTest
{
    const string config = "{\"fake\":1,\"idadmod\":{\"baner\":\"server-banner\",\"banerfull\":\"server-full\"},"
        + "\"version\":{\"name\":\"1.1\",\"linkUpdate\":\"http://game.example/update\",\"linkmoregame\":\"http://game.example/more\","
        + "\"title\":\"New cars\",\"content\":\"Update now\"}}";

    /// <summary>Starts again online: the internet check and linkJson both reach the loopback server.</summary>
    static LoopbackServer Online(int configStatus)
    {
        // Only the config path answers with the chosen status and JSON; every other request,
        // including the internet check, gets 200.
        var server = new LoopbackServer(target => target.EndsWith("/config.json") ? (configStatus, config) : (200, "ok"));
        System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy(server.url);
        System.Environment.SetEnvironmentVariable("LINK_JSON", server.url + "/config.json");
        Restart();
        Do("run 0.1");
        return server;
    }

    [Fact]
    public void NewerServerVersionShowsPopupUpdateOpensTheLinkAndSkipVersionIsKept()
    {
        using (Online(200))
        {
            // A newer served version opens PanelUpdate with the served texts and stores the served
            // ad id, fake flag and links.
            Assert.True(Shown("PanelUpdate"));
            Assert.Equal("New cars", TextOf("textTitle"));
            Assert.Equal("Update now", TextOf("textContent"));
            Assert.True(Logged("Ads: banner load server-banner"));
            Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("fake"));
            Assert.True(AllInOne.Instance.isFake);
            Assert.Equal("http://game.example/update", UnityEngine.PlayerPrefs.GetString("linkgame"));
            Assert.Equal("http://game.example/more", UnityEngine.PlayerPrefs.GetString("linkmoregame"));

            Do("click btnUpdate", "run 0.1");
            Assert.True(Logged("Application.OpenURL: http://game.example/update"));
            Assert.Equal(1, UnityEngine.Host.sceneIndex);

            Restart();
            // Skipping stores skipvs and goes to the menu; the next launch logs the skip and goes
            // straight to the menu.
            Do("run 0.1", "click btnSkip", "run 0.1");
            Assert.Equal(11, UnityEngine.PlayerPrefs.GetInt("skipvs"));
            Assert.Equal(1, UnityEngine.Host.sceneIndex);

            Restart();
            Do("run 0.1");
            Assert.True(Logged("You skip version!"));
            Assert.Equal(1, UnityEngine.Host.sceneIndex);
        }
    }

    [Fact]
    public void DeadLinkTakesOfflinePathWithStoredFakeFlagUntilThePassDate()
    {
        // A 500 on the config counts as a dead link: the offline path runs with the default ads,
        // and isFake comes from the stored flag.
        UnityEngine.PlayerPrefs.SetInt("fake", 1);
        UnityEngine.PlayerPrefs.Save();
        using (Online(500))
        {
            Assert.True(Logged("Link die!"));
            Assert.True(Logged("Ads: banner load banner-default"));
            Assert.False(Shown("PanelUpdate"));
            Assert.Equal(1, UnityEngine.Host.sceneIndex);
            Assert.True(AllInOne.Instance.isFake);
        }
        // Once pass is stored, the same dead link leaves isFake false.
        UnityEngine.PlayerPrefs.SetInt("pass", 1);
        UnityEngine.PlayerPrefs.Save();
        using (Online(500))
            Assert.False(AllInOne.Instance.isFake);
    }
}

public class PassDateTests : GameTest
{
    static bool Passes(int year, int month, int day)
    {
        var manager = Find("AllinOneManager").GetComponent<AllinOneManager>();
        // Scenes.Set writes each field by name, and its result feeds the next call, so the three
        // calls chain; pass is reset before CheckPass runs.
        Scenes.Set(Scenes.Set(Scenes.Set(manager, "yearPass", year), "monthPass", month), "dayPass", day);
        UnityEngine.PlayerPrefs.SetInt("pass", 0);
        manager.CheckPass();
        return UnityEngine.PlayerPrefs.GetInt("pass") == 1;
    }

    [Fact]
    public void PassesOnlyStrictlyAfterTheDate()
    {
        System.DateTime today = System.DateTime.Today;
        int y = today.Year, m = today.Month, d = today.Day;
        // Today itself fails and yesterday passes. Out-of-range parts probe the ordering: next
        // month's day 0 fails, last month's day 32 passes, last year's month 13 passes and next
        // year's month 0 fails.
        Assert.False(Passes(y, m, d));
        Assert.True(Passes(y, m, d - 1));
        Assert.False(Passes(y, m + 1, 0));
        Assert.True(Passes(y, m - 1, 32));
        Assert.True(Passes(y - 1, 13, 32));
        Assert.False(Passes(y + 1, 0, 0));
    }
}
