/*
 * Runs the in-level UI flow and the scene changes for a level. On Start it resets the end and
 * pause flags and the time scale, then brings the control and UI panels in one after another using
 * real-time coroutine delays. Pressing gas hides the UI panel, and the first press also locks
 * vehicle selection. Going idle brings the UI panel back, and isShowbuttonsUI decides which of
 * these two paths may run. EndGame hides both panels, shows the level-complete screen and freezes
 * time. Retry, replay, menu and endless actions show a loading panel and load a scene
 * asynchronously by build index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameControl : MonoBehaviour
{
    /// <summary>
    /// Only the first Awake assigns this, so a later instance leaves the existing reference in
    /// place.
    /// </summary>
    public static GameControl Instance;
    public bool isEnd;

    public GameObject BRAKE;
    /// <summary>
    /// BrakeMode and MoveBackMode index entries 0 and 1, so BRAKE must carry at least two
    /// SimpleButton components.
    /// </summary>
    CnControls.SimpleButton[] btnBrake;

    public bool isPlayGame;
    public GameObject btnVehicle;

    public AnimatorPopUpScript animEditorMode;

    public VehiclesManager vehicleManager;

    public AnimatorPopUpScript buttonsUI;
    public AnimatorPopUpScript buttonsControl;
    public AnimatorPopUpScript UIToLevels;

    /// <summary>
    /// True while the UI panel is shown; OnPressGasOBake acts only when it is true and OnIdle only
    /// when it is false.
    /// </summary>
    bool isShowbuttonsUI = false;

    private void Awake()
    {
        btnBrake = BRAKE.GetComponents<CnControls.SimpleButton>();
        if (Instance == null)
            Instance = this;
        isPlayGame = false;
    }

    #region UIControl
    public void ShowButtonsUI()
    {
        isShowbuttonsUI = true;
        buttonsUI.gameObject.SetActive(true);
        buttonsUI.showII();
    }

    public void HideButtonsUI()
    {
        isShowbuttonsUI = false;
        buttonsUI.hide();
    }

    public void ShowButtonsControl()
    {
        buttonsControl.gameObject.SetActive(true);
        buttonsControl.show(true);
    }

    public void HideButtonsControl()
    {
        buttonsControl.hide();
    }
    #endregion UIControl

    #region Gameplay
    private void Start()
    {
        CoinManager.Instance.hidePanelLoading();
        if (AllInOne.Instance != null)
        {
            AllInOne.Instance.HideAdmobBanner();
        }
        Time.timeScale = 1;
        OnStartGameUI();
        isEnd = false;
        Logic.IsEnd = false;
        Logic.isPause = false;
        // Levels start with button 1 of BRAKE enabled and button 0 disabled.
        MoveBackMode();
    }

    #region UIStart
    public void OnStartGameUI()
    {
        StartCoroutine(delayStartGame());
    }

    IEnumerator delayStartGame()
    {
        // Real-time waits keep running even when EndGame sets timeScale to 0. From Start, the
        // controls appear at 1s, the UI at 1.5s and the ad button at 1.75s.
        yield return new WaitForSecondsRealtime(1);
        ShowButtonsControl();
		yield return new WaitForSecondsRealtime(0.5f);
        ShowButtonsUI();
        yield return new WaitForSecondsRealtime(0.25f);
        if(AllInOne.Instance!=null)
            CoinManager.Instance.showButtonVideoUnityAds();
    }
    #endregion UIStart

    #region UIGas

    IEnumerator delayOnPressGas()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        CoinManager.Instance.hideButtonVideoUnity();
        buttonsControl.showII();
        // Vehicle selection is locked only on the first gas press; later presses only swap the
        // panels.
        if (isPlayGame == false)
        {
            isPlayGame = true;
            vehicleManager.DisableButtonNext_Prev_Pos();
            btnVehicle.SetActive(false);
        }
    }

    public void OnPressGasOBake()
    {
        // Repeated presses while the UI is already hidden return at once, so only one
        // delayOnPressGas is started per hide.
        if (!isShowbuttonsUI)
            return;
        HideButtonsUI();
        StartCoroutine(delayOnPressGas());
    }

    public void OnIdle()
    {
        if (isShowbuttonsUI)
            return;
        // Hides the controls straight away, and the UI panel returns 0.25s later.
        buttonsControl.hideII();
        StartCoroutine(delayOnIdle());
    }

    IEnumerator delayOnIdle()
    {
        yield return new WaitForSecondsRealtime(0.25f);
        ShowButtonsUI();
        CoinManager.Instance.showButtonVideoUnityAds();
    }
    #endregion UIGas

    public void EndGame()
    {
        isEnd = true;
        Logic.IsEnd = true;
        StartCoroutine(delayEndgame());
        buttonsControl.hideII();
    }

    /// <summary>
    /// Timeline from EndGame: panels hide at 0.25s, the level-complete screen shows and time
    /// freezes at 0.93s, and the coin HUD appears at 1.18s. Scaled waits would stall after
    /// timeScale becomes 0.
    /// </summary>
    IEnumerator delayEndgame()
    {
        yield return new WaitForSecondsRealtime(0.25f);
        if (isShowbuttonsUI)
            HideButtonsUI();
        HideButtonsControl();
        yield return new WaitForSecondsRealtime(0.68f);
        ScoreManager.Instance.ShowLevelCompleted();
        Logic.isPause = true;
        Time.timeScale = 0;
        yield return new WaitForSecondsRealtime(0.25f);
        CoinManager.Instance.ShowCoinHUD();
    }

    #endregion Gameplay

    #region Onclickbutton

    public void OnClickRetry()
    {
        if (AllInOne.Instance != null)
            AllInOne.Instance.ShowAdmobFULL();
        CoinManager.Instance.showPanelLoading();
        // Retry and replay both reload build index 2.
        StartCoroutine(LoadRoutine(2));
    }

    #region UiToLevel

    public void ShowUIToLevel()
    {
        UIToLevels.gameObject.SetActive(true);
        UIToLevels.show(true);
    }

    public void HideUIToLevel()
    {
        UIToLevels.hide();
    }

    public void ToMenu()
    {
        if (AllInOne.Instance != null)
            AllInOne.Instance.ShowAdmobFULL();
        UIToLevels.hide();
        StartCoroutine(delayToLevel());
    }

    public void ToLevel()
    {
        if (AllInOne.Instance != null)
            AllInOne.Instance.ShowAdmobFULL();
        // The flag is set before build index 1 is loaded. ToMenu loads the same index without
        // setting it.
        Logic.ToLevel = true;
        CoinManager.Instance.hideButtonVideoUnity();
        StartCoroutine(delayToLevel());
    }

    IEnumerator delayToLevel()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        CoinManager.Instance.showPanelLoading();
        StartCoroutine(LoadRoutine(1));
    }

    #endregion UiToLevel

    public void OnClickReplay()
    {
        if (AllInOne.Instance != null)
            AllInOne.Instance.ShowAdmobFULL();
        ScoreManager.Instance.HideLevelCompleted();
        CoinManager.Instance.HideCoinHUD(false);
        StartCoroutine(delayClickReplay());
    }

    IEnumerator delayClickReplay()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        CoinManager.Instance.showPanelLoading();
        StartCoroutine(LoadRoutine(2));
    }

    string lastLoadProgress;
    private string loadProgress = "Loading...";

    /// <summary>
    /// Polls the async load once per frame until it finishes. Progress below 0.9 is shown as a
    /// percentage, for example 0.45 gives "Loading: 45%". At 0.9 or above the ready message is
    /// used. lastLoadProgress makes each distinct message log only once instead of every frame.
    /// </summary>
    IEnumerator LoadRoutine(int indexLevel)
    {
        AsyncOperation op = SceneManager.LoadSceneAsync(indexLevel);
        // With activation allowed, the scene switches as soon as loading finishes, without waiting
        // for input.
        op.allowSceneActivation = true;
        while (!op.isDone)
        {
            if (op.progress < 0.9f)
            {
                loadProgress = "Loading: " + (op.progress * 100).ToString("F0") + "%";
            }
            else
            {
                loadProgress = "Loading ready for activation, Press any key to continue";
            }

            if (lastLoadProgress != loadProgress)
            {
                lastLoadProgress = loadProgress;
                Debug.Log(loadProgress);
            }

            yield return null;
        }

        loadProgress = "Load complete.";
        Debug.Log(loadProgress);
    }
    #endregion Onclickbutton

    #region EditorMode

    [Header("Editor Mode")]
    bool isEditorMode = false;
    public GameObject btnEditorMode;
    public GameObject btnExitMode;
    public TriggerCamera triggerCam;

    Transform _vehicleEditor;
    #region EndlessMode

    /// <summary>
    /// Enables button 0 and disables button 1 of BRAKE, the reverse of MoveBackMode.
    /// </summary>
    public void BrakeMode()
    {
        btnBrake[0].enabled = true;
        btnBrake[1].enabled = false;
    }

    public void MoveBackMode()
    {
        btnBrake[0].enabled = false;
        btnBrake[1].enabled = true;
    }

    #endregion EndlessMode

    public void ShowEditorMode()
    {
        // Does nothing until ActiveEditorMode has run and stored a vehicle.
        if (!isEditorMode)
            return;
        EditorControl.Instance.ToEditorMode();
        buttonsControl.hide();
        buttonsUI.hide();

        // Clears the camera's targets before adding the editor vehicle, so only that vehicle is
        // tracked.
        triggerCam.RemoveAllTarget();
        triggerCam.AddNewTargetEditorMode(_vehicleEditor);

        StartCoroutine(delayShowEditorMode());
    }

    IEnumerator delayShowEditorMode()
    {
        yield return new WaitForSecondsRealtime(0.25f);
        animEditorMode.showII();
    }

    public void HideEditorMode()
    {
        if (!isEditorMode)
            return;
        // The camera is handed back using the same vehicle that ActiveEditorMode stored.
        EditorControl.Instance.ExitEditorMode();
        triggerCam.OnExitEditorMode(_vehicleEditor);
        animEditorMode.hide();
        StartCoroutine(delayHideEditorMode());
    }

    IEnumerator delayHideEditorMode()
    {
        yield return new WaitForSecondsRealtime(0.25f);
        ShowButtonsControl();
        ShowButtonsUI();
    }

    /// <summary>
    /// Stores the vehicle, enables both editor buttons and shows the editor panel. After this,
    /// ShowEditorMode and HideEditorMode stop returning early.
    /// </summary>
    public void ActiveEditorMode(Transform _Vehicle)
    {
        _vehicleEditor = _Vehicle;
        isEditorMode = true;
        btnEditorMode.SetActive(true);
        btnExitMode.SetActive(true);
        animEditorMode.gameObject.SetActive(true);
        animEditorMode.show(true);
    }
    #endregion EditorMode

    public void ReplayEndless()
    {
        CoinManager.Instance.showPanelLoading();
        CoinManager.Instance.HideCoinHUD(false);
        // Endless replay loads build index 3; the loading panel is shown before the load starts.
        StartCoroutine(LoadRoutine(3));
        if (AllInOne.Instance != null)
            AllInOne.Instance.ShowAdmobFULL();
    }
}
