/*
 * Forwards ad and leaderboard calls to the Services classes and keeps the leaderboard entries that
 * setLeadboardId stores; submitScore reads each entry's PlayerPrefs int and reports it under the
 * entry's id. As a KeptSingleton, its object lives across scene loads.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Services;

/// <summary>
/// A PlayerPrefs key whose value is reported to the leaderboard with this id.
/// </summary>
[Serializable]
public class LeaderboardEntry
{
    public string key;
    public string id;
}

/// <summary>
/// Ads and leaderboards for every scene.
/// </summary>
public class AllInOne : KeptSingleton<AllInOne>
{
    public bool isFake;
    public bool isTheFirstPlayGame;
    public bool isShowSplash = true;

    /// <summary>
    /// Empty until setLeadboardId is called, so submitScore reports nothing before then.
    /// </summary>
    LeaderboardEntry[] leaderboards = new LeaderboardEntry[0];

    public void InitunityAds(string id)
    {
        AdNetwork.InitVideoAds(id);
    }

    public void setLeadboardId(LeaderboardEntry[] ids)
    {
        leaderboards = ids;
    }

    public void loadAdmob(string banner, string full)
    {
        AdNetwork.LoadBanner(banner);
        AdNetwork.LoadInterstitial(full);
    }

    public void ShowAdmobBanner()
    {
        AdNetwork.ShowBanner(true);
    }

    public void HideAdmobBanner()
    {
        AdNetwork.ShowBanner(false);
    }

    public void ShowAdmobFULL()
    {
        AdNetwork.ShowInterstitial();
    }

    public void _OnLoginLB()
    {
        Leaderboards.SignIn();
    }

    public void submitScore()
    {
        foreach (LeaderboardEntry entry in leaderboards)
        {
            // A key never set reads as 0 and is reported as 0.
            Leaderboards.ReportScore(PlayerPrefs.GetInt(entry.key), entry.id);
        }
    }

    public void _OnShowLB()
    {
        Leaderboards.ShowUI();
    }

    public void _OnLevelWasLoaded(int level)
    {
        SceneManager.LoadScene(level);
    }
}
