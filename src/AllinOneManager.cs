/*
 * Runs once at launch to choose ad ids, the "fake" flag and whether to offer an update, then opens
 * build scene 1. Awake reads first-launch and skipped-version state from PlayerPrefs and starts a
 * connectivity probe; Start hands the Inspector settings to AllInOne.Instance and runs the date
 * check. A working connection leads to GetDataFromServer, which applies the remote JSON, while no
 * connection, a failed request or a 2-second timeout takes the offline path of default ad ids and
 * the stored flag. isPass, set in Start, stops the network paths from changing
 * AllInOne.Instance.isFake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using rentator.dev;

public class AllinOneManager : MonoBehaviour
{
    #region VARIABLE
    /// <summary>
    /// URL of the remote JSON read by GetDataFromServer.
    /// </summary>
    [Header("Link Json---------------------------                   ------3<=3---------------")]
    [SerializeField]
    private string linkJson;

	/// <summary>
	/// Used on every offline or failed path, and when the JSON is not loaded within 2 seconds.
	/// </summary>
	[Header("Admob Banner Defaulf-------------------                   ---------------------")]
    [SerializeField]
    private string admobIdBanerDefult;

    [Header("Admob Full Banner Defaulf--------------                   ---------------------")]
    [SerializeField]
    private string admobIdFullBanerDefult;

    [Header("Unity Ads------------------------                   ---------------------")]
    [SerializeField]
    private string unityADS_ID;

    [Header("LEADERBOARD-----------------------                   ---------------------")]
    public LeaderboardEntry[] leaderboardIDs;

    [Header("==============  INFO JSON ==================================")]
    public bool isLoadJsonComplete;

    [Header("__________FAKE GAME_______________ ")]
    public bool isFake;

    [Header("__________Version Update_______________ ")]
    public bool isUpdateVersion;
    /// <summary>
    /// Server version with dots removed, kept so clickSkipVS can store it.
    /// </summary>
    public int nameVersion;

    [Header("Pop Up Update game")]
    public AnimatorPopUpScript panelUpdate;
    public Text textTitle;
    public Text textContent;
    public string titleUpdate = string.Empty;
    public string contentUpdate = string.Empty;

    [Header("__________ID Admob_______________ ")]
    public string bannerJson = string.Empty;
    public string fullBannerJson = string.Empty;

    [Header("__________Other_______________ ")]
    public string linkGameCurrent = string.Empty;
    public string linkMoregame = string.Empty;

    [Header("Date Pass Fake")]
    [SerializeField]
    private int yearPass;
    [SerializeField]
    private int monthPass;
    [SerializeField]
    private int dayPass;
    /// <summary>
    /// Once true, this component no longer sets AllInOne.Instance.isFake from the stored or remote
    /// flag; CheckPass sets it and stores it under "pass".
    /// </summary>
    private bool isPass = false;

    [Header("check if alway fake game on start game")]
    [SerializeField]
    private bool isFakeGame;
    private bool TheFirstPlayGame;
    #endregion

    #region FUNCTION

    void Awake()
    {
        
        // GetInt returns 0 for a missing key, so only the launch before "TheFirstPlayGame" is
        // written counts as the first.
        if(PlayerPrefs.GetInt("TheFirstPlayGame") == 0)
		{
            TheFirstPlayGame = true;
		}
        else
		{
            TheFirstPlayGame = false;
		}

        // Seeded once with the installed version, so an update prompt needs a server version newer
        // than both the app and any skipped version.
        if (!PlayerPrefs.HasKey("skipvs"))
        {
            PlayerPrefs.SetInt("skipvs", GetNumberOnStringVS(Application.version));
            PlayerPrefs.Save();
        }

        if (TheFirstPlayGame == true)
        {
            PlayerPrefs.SetInt("TheFirstPlayGame", 1);
        }

        // isPass is set in Start, and the probe reads it only after its request has finished.
        StartCoroutine(checkInternet());
    }

    void Start()
    {
        AllInOne.Instance.InitunityAds(unityADS_ID);
        AllInOne.Instance.setLeadboardId(leaderboardIDs);
        AllInOne.Instance.isTheFirstPlayGame = TheFirstPlayGame;

        CheckPass();

        if(TheFirstPlayGame == true)
		{
			if (isFakeGame == true)
			{
                PlayerPrefs.SetInt("fake", 1);
            }
        }

        // Overrides any isFake value stored earlier in AllInOne.Instance.
        if(isPass == true)
		{
            AllInOne.Instance.isFake = false;
        }
        
    }

    IEnumerator checkInternet()
    {
        // Any successful response counts as connected; the response body is ignored.
        WWW www = new WWW("http://google.com");
        yield return www;
        // Any request error takes the offline path: the stored fake flag, default ad ids, then the
        // main scene.
        if (www.error != null)
        {
            Debug.Log("No Connect!");
            checkFakeOnNoInternet();
            Action_No_Connect();
        }
        else
        {
            Debug.Log("Internet Connected!");
            Action_Connected();
        }
    }

	void checkFakeOnNoInternet()
	{
        if (isPass == true)
            return;

        AllInOne.Instance.isFake = PlayerPrefs.GetInt("fake") == 1;
    }

    /// <summary>
    /// Timeout guard started next to GetDataFromServer: if no JSON has loaded after 2 realtime
    /// seconds, the default ads and the main scene are loaded.
    /// </summary>
    IEnumerator DelayLoadLevel()
    {
        yield return new WaitForSecondsRealtime(2.0f);

        if (!isLoadJsonComplete)
        {

            Action_No_Connect();
        }
    }

    IEnumerator GetDataFromServer()
    {
        WWW www = new WWW(linkJson);
        yield return www;
        // A request error counts as a dead link.
        string w = www.error == null ? www.text : string.Empty;

        if (w == string.Empty)
        {
            Debug.Log("Link die!");
            isLoadJsonComplete = false;

            AllInOne.Instance.loadAdmob(admobIdBanerDefult , admobIdFullBanerDefult);

            checkFakeOnNoInternet();

            Action_No_Connect();

        }
        else
        {
            isLoadJsonComplete = true;
            Debug.Log("Load Json completed!");

            // Every key read below must exist in the JSON; a missing one throws and ends the
            // coroutine without loading a scene.
            Dictionary<string, object> dictJson = Json.Deserialize(w) as Dictionary<string, object>;

            // The remote value is stored whether or not isPass is set, so a later offline launch
            // reuses it.
            if (dictJson["fake"].ToString() == "1")
            {
                PlayerPrefs.SetInt("fake", 1);

                if(isPass != true)
				{
                    AllInOne.Instance.isFake = true;
                }
            }
            else
            {
                PlayerPrefs.SetInt("fake", 0);

                if(isPass !=true)
				{
                    AllInOne.Instance.isFake = false;
                }
            }

            Dictionary<string, object> idadmod = (Dictionary<string, object>)dictJson["idadmod"];
            bannerJson = idadmod["baner"].ToString();
            fullBannerJson = idadmod["banerfull"].ToString();

            Dictionary<string, object> version = (Dictionary<string, object>)dictJson["version"];

            linkGameCurrent = version["linkUpdate"].ToString();
            linkMoregame = version["linkmoregame"].ToString();
            nameVersion = GetNumberOnStringVS(version["name"].ToString());

            // Example: app "1.0.2" gives 102, server "1.0.3" gives 103 and skipvs 102, so the
            // popup shows; after clickSkipVS stores 103, the same server version only logs.
            if (nameVersion > GetNumberOnStringVS(Application.version))
            {
                if (nameVersion > PlayerPrefs.GetInt("skipvs"))
                {
                    isUpdateVersion = true;
                    titleUpdate = version["title"].ToString();
                    contentUpdate = version["content"].ToString();
                }
                else
                { Debug.Log("You skip version!"); }
            }
            else
            { isUpdateVersion = false; }
            PlayerPrefs.SetString("linkmoregame" , linkMoregame);
            PlayerPrefs.SetString("linkgame" , linkGameCurrent);
            PlayerPrefs.Save();

            //load ads
            AllInOne.Instance.loadAdmob(bannerJson , fullBannerJson);

            // Either branch leaves this coroutine: the popup's buttons load the scene, otherwise
            // it loads at once.
            if (isUpdateVersion)
            {
                ShowUpdateVersion();
            }
            else
            {
                LoadSceneMain();
            }
        }

        yield return null;
    }

    /// <summary>
    /// Removes every dot and parses the rest as one integer, so "1.2.3" becomes 123 and "1.10"
    /// becomes 110. Letters or an empty result make int.Parse throw.
    /// </summary>
    int GetNumberOnStringVS(string nameVs)
    {
        string numberName = string.Empty;
        for(int i = 0; i < nameVs.Length; i++)
        {
            if (nameVs[i] != '.')
            {
                numberName += nameVs[i];
            }
        }
        return int.Parse(numberName);
    }

    /// <summary>
    /// Offline path, also used on a dead link and on timeout: leaderboard login, default ad ids,
    /// then the main scene.
    /// </summary>
    void Action_No_Connect()
    {
		AllInOne.Instance._OnLoginLB();
		AllInOne.Instance.loadAdmob(admobIdBanerDefult , admobIdFullBanerDefult);
        LoadSceneMain();
    }

    /// <summary>
    /// Starts the JSON fetch and the 2-second timeout together; whichever finishes its check first
    /// decides how the scene is loaded.
    /// </summary>
    void Action_Connected()
    {
        StartCoroutine(GetDataFromServer());
        AllInOne.Instance._OnLoginLB();
        StartCoroutine(DelayLoadLevel());
    }

    /// <summary>
    /// Texts come from the JSON "title" and "content"; the scene loads only through clickLater,
    /// clickSkipVS or clickUpdateVS.
    /// </summary>
    public void ShowUpdateVersion()
    {
        textTitle.text = titleUpdate;
        textContent.text = contentUpdate;
        panelUpdate.gameObject.SetActive(true);
        panelUpdate.show(true);            
    }

    public void clickLater()
    {
        panelUpdate.hide();
        StartCoroutine(delayLoadScene());
    }

    /// <summary>
    /// Storing the offered version stops the popup for this version, but a later, higher server
    /// version shows it again.
    /// </summary>
    public void clickSkipVS()
    {
        panelUpdate.hide();
        PlayerPrefs.SetInt("skipvs" , nameVersion);
        PlayerPrefs.Save();
        StartCoroutine(delayLoadScene());
    }

    public void clickUpdateVS()
    {
        panelUpdate.hide();
        Application.OpenURL(linkGameCurrent);
        StartCoroutine(delayLoadScene());
    }

    /// <summary>
    /// Synchronous load of build index 1 after clearing the splash flag in AllInOne.Instance.
    /// </summary>
    public void LoadSceneMain()
    {
        AllInOne.Instance.isShowSplash = false;
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Waits for the end of the current frame, then starts an asynchronous load of build index 1.
    /// </summary>
    IEnumerator delayLoadScene()
    {
        yield return new WaitForEndOfFrame();
        SceneManager.LoadSceneAsync(1);
    }
    //vidu 2018 8 20 : nam thang ngay
    public void CheckPass()
    {
        // A stored pass skips the date comparison on every later launch.
        bool pass = PlayerPrefs.GetInt("pass") != 0;
        if (pass == true)
        {
            isPass = true;
            return;
        }

        int currentDay = DateTime.Now.Day;
        int currentMonth = DateTime.Now.Month;
        int currentYear = DateTime.Now.Year;

        // Passes only when today is strictly after yearPass/monthPass/dayPass: with month 8 and
        // day 20 in the right year, the 20th does not pass and the 21st does; any later month or
        // year passes, an earlier one returns.
        if (currentYear != yearPass)
        {
            if (currentYear > yearPass)
                onPass();
            return;
        }

        if (currentMonth != monthPass)
        {
            if (currentMonth > monthPass)
                onPass();
            return;
        }

        if(currentDay > dayPass)
		{
            onPass();
            return;
        }
		
    }

    /// <summary>
    /// Persists the pass at once so it outlives this session.
    /// </summary>
    void onPass()
    {
        isPass = true;
        PlayerPrefs.SetInt("pass" , 1);
        PlayerPrefs.Save();
    }

    #endregion
}
