/*
 * Adds weighted counters into a total score and eases the on-screen score toward it each frame.
 * When a level ends, it shows the per-part breakdown, adds coins after a delay, and saves a best
 * score for each map index. Awake sets the static Instance and reads Logic.mapIndex once, so the
 * best-score key stays fixed for this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance;
    public int damage;
    public int boneBreakinng;
    public int partsBody;
    public int airTime;
    public int totalScore;
    public int coinEarnd;
    public Text txtScore;
    private float tempScore = 0;
    public Text[] textsEndgame;
    [SerializeField]
    private int score1_boneBreaking;
    [SerializeField]
    private int score1_partBody;
    [SerializeField]
    private int score1_airTime;

    public AnimatorPopUpScript scoreEndgame;

    private int bestScore;
    private string keyMode = string.Empty;

    void Awake()
    {
        Instance = this;
        txtScore.text = "Score: " + tempScore;

        keyMode = "MODE" + Logic.mapIndex;

        bestScore = PlayerPrefs.GetInt("BESTSCORE" + keyMode);
    }

    void LateUpdate()
    {
        // Once the game ends, updates stop, so the exact total written by ShowLevelCompleted is
        // not overwritten.
        if (Logic.IsEnd) return;

        if (tempScore < totalScore)
        {
            // The +10 makes each step at least 1. From 0 to 100 the steps are 110/10=11, then
            // 99/10=9; a gap of 5 still moves by 15/10=1.
            tempScore += (int)(totalScore + 10 - tempScore) / 10;
        }
        else
        {
            tempScore = totalScore;
        }

        txtScore.text = "Score: " + tempScore;
    }

    public void changeScore()
    {
        // Damage counts once per 100 units with integer division, so 250 adds 2.
        totalScore = (damage / 100) +
                      boneBreakinng * score1_boneBreaking +
                      partsBody * score1_partBody +
                      airTime * score1_airTime;
    }

    public void HideLevelCompleted()
    {
        scoreEndgame.hide();
    }

    public void ShowLevelCompleted()
    {
        changeScore();

        txtScore.text = "Score: " + totalScore;
        textsEndgame[0].text = (damage / 100).ToString();
        textsEndgame[1].text = (boneBreakinng * score1_boneBreaking).ToString();
        textsEndgame[2].text = (partsBody * score1_partBody).ToString();
        textsEndgame[3].text = (airTime * score1_airTime).ToString();
        textsEndgame[4].text = totalScore.ToString();
        // Coins are the total divided by 11 and truncated, so 100 gives 9.
        coinEarnd = totalScore / 11;
        textsEndgame[5].text = coinEarnd.ToString();


        // The wait uses real time, so the coins still arrive when timeScale is 0.
        StartCoroutine(delayAdcoin());

        scoreEndgame.gameObject.SetActive(true);
        scoreEndgame.show(true);

        // Only a strictly higher total replaces the saved best for this map.
        if (totalScore > bestScore)
        {
            bestScore = totalScore;
            PlayerPrefs.SetInt("BESTSCORE" + keyMode, bestScore);
            PlayerPrefs.Save();
        }
    }

    private IEnumerator delayAdcoin()
    {
        yield return new WaitForSecondsRealtime(0.8f);

        CoinManager.Instance.AddCoin(coinEarnd);
    }
}
