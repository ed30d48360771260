using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's coins (kept in PlayerPrefs) and the coin HUD, loading panel, video button and
/// not-enough-coins notice, which are its children and so are kept with it.
/// </summary>
public class CoinManager : KeptSingleton<CoinManager>
{
    public Text txtCoin;
    public GameObject coinHUD;
    public GameObject panelLoading;
    public GameObject buttonVideo;
    public GameObject notEnoughCoin;

    const string KEY_COIN = "COIN";

    protected override void Awake()
    {
        base.Awake();
        UpdateText();
    }

    public int coins
    {
        get { return PlayerPrefs.GetInt(KEY_COIN); }
    }

    void UpdateText()
    {
        txtCoin.text = coins.ToString();
    }

    public void showPanelLoading()
    {
        panelLoading.SetActive(true);
    }

    public void hidePanelLoading()
    {
        panelLoading.SetActive(false);
    }

    public void showButtonVideoUnityAds()
    {
        buttonVideo.SetActive(true);
    }

    public void hideButtonVideoUnity()
    {
        buttonVideo.SetActive(false);
    }

    public void ShowCoinHUD()
    {
        coinHUD.SetActive(true);
    }

    /// <summary>
    /// isAnim picks the animated hide; this build has no animation.
    /// </summary>
    public void HideCoinHUD(bool isAnim)
    {
        coinHUD.SetActive(false);
    }

    public bool CheckBeforeBuy(int price)
    {
        return coins >= price;
    }

    public void showNotEnoughCoin()
    {
        notEnoughCoin.SetActive(true);
    }

    public void MinusCoin(int amount)
    {
        AddCoin(-amount);
    }

    public void AddCoin(int amount)
    {
        PlayerPrefs.SetInt(KEY_COIN, coins + amount);
        PlayerPrefs.Save();
        UpdateText();
    }

    public void LoadLevels(int scene)
    {
        showPanelLoading();
        SceneManager.LoadSceneAsync(scene);
    }
}
