/*
 * Shows and hides the watch-video pop-up along with the coin HUD, and keeps the game paused while
 * the pop-up is open by setting Logic.isPause and a timeScale of 0.
 */
using UnityEngine;
using UnityEngine.UI;
public class WatchVideoUnityADS : MonoBehaviour
{
    public AnimatorPopUpScript panelWatch;
    bool _isShowButton = false;
    public void HidePanelWatchVideo()
    {
        CoinManager.Instance.HideCoinHUD(true);
        panelWatch.hide();
        Logic.isPause = false;
        Time.timeScale = 1;
    }

    public void showPanelWatchVideo()
    {
        CoinManager.Instance.ShowCoinHUD();
        panelWatch.gameObject.SetActive(true);
        panelWatch.show(true);
        Logic.isPause = true;
        Time.timeScale = 0;
    }
}
