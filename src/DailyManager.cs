/*
 * Runs a six-step daily reward cycle kept in PlayerPrefs under DAYLATE, DAYCOUNT and MONTHLATE.
 * Awake moves the step forward on a new day, fills each button from the parallel name, coin and
 * sprite arrays and unlocks only today's button. If today's reward is not yet taken, the popup
 * opens after 1.5 seconds and "daycountgame" goes up by one; otherwise OnClickTouchScreen is
 * posted after 0.8 seconds, the same event HideDaily posts when the popup closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DailyManager : MonoBehaviour
{
    public AnimatorPopUpScript winDaily;

    [Header("=========================Info=============================")]
    [Header("ButtonGetCoin")]
    public ButtonGetCoinDaily[] btnGetCoin;
    [Header("Dayname")]
    [SerializeField] string[] daynames;
    [Header("Coinget")]
    [SerializeField] int[] coinsget;
    [Header("Sprites")]
    [SerializeField] Sprite[] sprs;

    /// <summary>
    /// Step 1 to 6 of the cycle; button dayCount - 1 is today's.
    /// </summary>
    int dayCount;
    int DayLate;
    int monthLate;
    int currentDay;
    int currentMonth;
    bool isShowDaily = false;

    public GameObject buttonDaily;

    void Awake()
    {
        // Both defaults are today, so the first launch does not advance and keeps step 1.
        DayLate = PlayerPrefs.GetInt("DAYLATE" , System.DateTime.Now.Day);
        dayCount = PlayerPrefs.GetInt("DAYCOUNT" , 1);
        monthLate = PlayerPrefs.GetInt("MONTHLATE", System.DateTime.Now.Month);

        currentDay = System.DateTime.Now.Day;
        currentMonth = System.DateTime.Now.Month;

        // Advances one step per launch on a new day, however many days were missed. The month
        // check covers a new month whose day number is not higher, also across a new year. The
        // cycle wraps 6 to 1.
        if (currentDay > DayLate)
        {

            DayLate = currentDay;
            monthLate = currentMonth;
            if (dayCount < 6)
            { 
                dayCount++; 
            }
            else
            {
                dayCount = 1;
            }

        }
        else if(currentMonth != monthLate)
        {
            if (dayCount < 6)
            {
                dayCount++;
            }
            else
            {
                dayCount = 1;
            }
            DayLate = currentDay;
            monthLate = currentMonth;
        }

        // Turns a stored 0 into 1 so dayCount - 1 is never a negative index.
        if(dayCount == 0)
        {
            dayCount = 1;
        }

        PlayerPrefs.SetInt("DAYLATE" , DayLate);
        PlayerPrefs.SetInt("DAYCOUNT" , dayCount);
        PlayerPrefs.SetInt("MONTHLATE" , monthLate);
        PlayerPrefs.Save();

        setStateButton();

        isShowDaily = checkGetAll();

        // The shortcut button is visible only while today's reward is unclaimed; ShowDaily hides
        // it again.
        buttonDaily.SetActive(isShowDaily);

        if (isShowDaily)
        {
            StartCoroutine(delayShowDaily());

            int daycount = PlayerPrefs.GetInt("daycountgame", 1);
            daycount += 1;
            // Changed but not saved here; a later PlayerPrefs.Save writes it.
            PlayerPrefs.SetInt("daycountgame", daycount);
        }
        else
        {
            StartCoroutine(delayTouchScreen());            
        }

    }

    IEnumerator delayTouchScreen()
    {
        yield return new WaitForSecondsRealtime(0.8f);

        NorroTec.EventDispatcher.Instance.PostEvent(EventID.OnClickTouchScreen , null);
    }

    public IEnumerator delayShowDaily()
    {
        yield return new WaitForSecondsRealtime(1.5f);
        ShowDaily();
        
    }

    public void setStateButton()
    {
        // coinsget, daynames and sprs are indexed like btnGetCoin, so each needs at least as many
        // entries as there are buttons.
        for (int i = 0; i < btnGetCoin.Length; i++)
        {
            btnGetCoin[i].SetupInfo(coinsget[i].ToString() , daynames[i] , sprs[i]);
            if (i == dayCount - 1)
            {
                btnGetCoin[i]._blockButton(false);
            }
            else
            {
                btnGetCoin[i]._blockButton(true);
            }
        }
    }

    /// <summary>
    /// True only when today's button reports checkTaken as false.
    /// </summary>
    public bool checkGetAll()
    {
        bool state = false;
        for (int i = 0; i < btnGetCoin.Length; i++)
        {
            // Only today's index can make the result true; other buttons' taken state is ignored.
            if ((!btnGetCoin[i].checkTaken()) && i == dayCount - 1)
            {
                state = true;
            }
        }
        return state;
    }

    /// <summary>
    /// Writes 0 under the day key of every button except the one equal to key.
    /// </summary>
    public void resetAlldayly(string key)
    {
        for (int i = 0; i < btnGetCoin.Length; i++)
        {
            if (btnGetCoin[i].day != key)
            {
                PlayerPrefs.SetInt(btnGetCoin[i].day , 0);
            }
        }
        PlayerPrefs.Save();
    }

    public void ShowDaily()
    {
        buttonDaily.SetActive(false);
        // isShowDaily is cleared on first use, so the popup opens at most once per Awake, even if
        // the delayed call and a click both arrive.
        if (!isShowDaily) return;
        isShowDaily = false;
        winDaily.gameObject.SetActive(true);
        winDaily.show(true);
        CoinManager.Instance.ShowCoinHUD();
    }

    /// <summary>
    /// After 2 realtime seconds, plays the click sound and triggers today's button as if pressed.
    /// </summary>
    IEnumerator delayGetCoin()
    {
        yield return new WaitForSecondsRealtime(2.0f);
        SoundAndMusicPower.Instance.PlayClipClick();
        btnGetCoin[dayCount - 1].onClickBtn();
    }

    public void HideDaily()
    {
        winDaily.hide();
        CoinManager.Instance.HideCoinHUD(false);
        NorroTec.EventDispatcher.Instance.PostEvent(EventID.OnClickTouchScreen , null);
    }

    public void OnclickShowDaily()
    {
        ShowDaily();
    }
}
