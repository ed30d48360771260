using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One day's button of the daily reward; day is the PlayerPrefs key that marks its coins taken.
/// </summary>
public class ButtonGetCoinDaily : MonoBehaviour
{
    public string day;
    public DailyManager dailyManager;
    [SerializeField] Text txtCoin;
    [SerializeField] Text txtDay;
    [SerializeField] Image imgDay;
    [SerializeField] GameObject goBlock;
    int coin;

    public void SetupInfo(string coins, string dayName, Sprite spr)
    {
        coin = int.Parse(coins);
        txtCoin.text = coins;
        txtDay.text = dayName;
        imgDay.sprite = spr;
    }

    public void _blockButton(bool isBlock)
    {
        goBlock.SetActive(isBlock);
        GetComponent<Button>().enabled = !isBlock;
    }

    /// <summary>
    /// True when this day's coins were already taken.
    /// </summary>
    public bool checkTaken()
    {
        return PlayerPrefs.GetInt(day) == 1;
    }

    /// <summary>
    /// Takes this day's coins, marks the day and blocks the button; the other days are cleared so
    /// that the next cycle can take them again.
    /// </summary>
    public void onClickBtn()
    {
        PlayerPrefs.SetInt(day, 1);
        dailyManager.resetAlldayly(day);
        CoinManager.Instance.AddCoin(coin);
        _blockButton(true);
    }
}
