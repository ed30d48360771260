/*
 * Runs the start menu. Each button handler pauses or resumes the game by setting Logic.isPause and
 * Time.timeScale together, opens or hides a pop-up panel, and shows or hides the banner ad through
 * AllInOne. Start reads Logic.ToLevel to decide whether to reopen the mode panel paused, then uses
 * real-time delays to show the main panel and the banner. The ranking path adds up the saved best
 * scores in PlayerPrefs before it submits them and shows the leaderboard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartManager : MonoBehaviour
{
    public AnimatorPopUpScript panelOptions, panelExit, panelModes, panelMain;

    private void Awake()
    {
    }
    void Start()
    {
        // When Logic.ToLevel is set, the flag is cleared at once so the mode panel reopens only on
        // this load, and the game stays paused behind the panel.
        if (Logic.ToLevel)
        {
            Logic.ToLevel = false;
            panelModes.gameObject.SetActive(true);
            Logic.isPause = true;
            Time.timeScale = 0;
        }
        else
        {
            Logic.isPause = false;
            Time.timeScale = 1f;
        }
        CoinManager.Instance.hidePanelLoading();
        SoundAndMusicPower.Instance.playMusicBG();
        StartCoroutine(delayStart());
    }
    IEnumerator delayStart()
    {
        // The waits use real time because timeScale may be 0 at this point, and scaled waits would
        // not finish while the game is paused.
        yield return new WaitForSecondsRealtime(0.5f);
        panelMain.gameObject.SetActive(true);
        yield return new WaitForSecondsRealtime(0.5f);
        AllInOne.Instance.ShowAdmobBanner();
        CoinManager.Instance.showButtonVideoUnityAds();
    }
    public void OnClickPlay()
    {
        Logic.isPause = true;
        Time.timeScale = 0;
        panelModes.gameObject.SetActive(true);
        //Show
        panelModes.show(true);
        CoinManager.Instance.ShowCoinHUD();
        AllInOne.Instance.HideAdmobBanner();
    }
    public void OnClickBackMode()
    {
        Logic.isPause = false;
        Time.timeScale = 1;
        panelModes.hide();
        CoinManager.Instance.HideCoinHUD(false);
        AllInOne.Instance.ShowAdmobBanner();
    }
    public void OnClickOptions()
    {
        Logic.isPause = true;
        Time.timeScale = 0;
        SoundAndMusicPower.Instance.PlayClipClick();
        panelOptions.gameObject.SetActive(true);
        //Show
        panelOptions.show(true);
        AllInOne.Instance.HideAdmobBanner();
    }
    public void Onclick_backOptions()
    {
        Logic.isPause= false;
        Time.timeScale = 1;
        SoundAndMusicPower.Instance.PlayClipClick();
        panelOptions.hide();
        AllInOne.Instance.ShowAdmobBanner();
    }
    public void OnClickRanking()
    {
        SoundAndMusicPower.Instance.PlayClipClick();
        TakeTotalScoreAndStar();
    }
    public void OnClickExit()
    {
        Logic.isPause = true;
        Time.timeScale = 0;
        SoundAndMusicPower.Instance.PlayClipClick();
        panelExit.gameObject.SetActive(true);
        //Show
        panelExit.show(true);
    }
    public void OnClick_YES_Exit()
    {
        Application.Quit();
    }
    public void OnClick_NO_Exit()
    {
        Logic.isPause = false;
        Time.timeScale = 1;
        SoundAndMusicPower.Instance.PlayClipClick();
        panelExit.hide();
    }
    public void OnClickRating()
    {
        SoundAndMusicPower.Instance.PlayClipClick();
        Application.OpenURL(PlayerPrefs.GetString("linkgame"));
    }

    /// <summary>
    /// The totals are written to PlayerPrefs first, so they are already stored when submitScore and
    /// the leaderboard call run.
    /// </summary>
    public void TakeTotalScoreAndStar()
    {
        takeTotalScoreMode();
        AllInOne.Instance.submitScore();
        AllInOne.Instance._OnShowLB();
    }


    public void ClickEndlessMode()
    {
        Logic.isPause = true;
        Time.timeScale = 0;
        SoundAndMusicPower.Instance.StopBgMusic();
        // Map index 88 is the endless slot, and takeTotalScoreMode reads BESTSCOREMODE88 as the
        // endless best score.
        Logic.mapIndex = 88;
        CoinManager.Instance.LoadLevels(3);
    }
    public void takeTotalScoreMode()
    {
        int totalScore = 0;
        // Adds the best scores of modes 0 to 9, where a missing key reads as 0. For example, bests
        // of 100 and 50 with the other modes unset give SINGLE 150, and an endless best of 200
        // then gives TOTAL 350.
        for (int i = 0; i < 10; i++)
        {
            totalScore += PlayerPrefs.GetInt("BESTSCOREMODE" + i);
        }
        PlayerPrefs.SetInt("SINGLE", totalScore);
        int endlessScore = PlayerPrefs.GetInt("BESTSCOREMODE" + 88);
        PlayerPrefs.SetInt("ENDLESS", endlessScore);
        PlayerPrefs.SetInt("TOTAL", endlessScore + totalScore);
    }
}
