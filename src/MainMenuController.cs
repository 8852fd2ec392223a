/*
 * Runs the main menu scene: on start it calls the Android activity to show its ads, picks a camera
 * field of view and depth offset from the screen aspect ratio, restores the two sound checkboxes
 * from PlayerPrefs and adds a coin bonus on the first run. Button handlers, reached by method name
 * from the UI, switch between the main button groups and the exit or leaderboard views, or set
 * static fields on LoadingController and LevelManager before a level starts. Native features are
 * reached through the UnityPlayer current activity, and Escape requests an exit ad. Sound choices
 * persist under the PlayerPrefs keys "isMutedBg" and "isMuted", and the first-run state under
 * "install".
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;

public class MainMenuController : MonoBehaviour
{
    public GameObject mainTitleGroup;
    public GameObject mainButtonGroup;
    public GameObject miniButtonGropu;
    public GameObject yesOrNoContinuePanel;
    public GameObject yesOrNoExitPanel;

    private SyvolinLocalLeaderboard leaderClassic;
    private SyvolinLocalLeaderboard leaderTimeAttack;   
    private SyvolinLocalLeaderboard leaderNightmare;

    /// <summary>
    /// Set by messgae from a string argument.
    /// </summary>
    private int recomcount = 0;

    private static MainMenuController instance = null;
    public static MainMenuController Instance
    {
        get { return MainMenuController.instance; }
    }

    public UIWidget mainTitle;
    public UIWidget easyButton;
    public UIWidget normalButton;
    public UIWidget hardButton;
    public UIWidget easyButtonDim;
    public UIWidget normalButtonDim;
    public UIWidget hardButtonDim;

    void Awake()
    {
        instance = this;
        ulong[] totalRewardSetting = new ulong[20] { 
            1, 2, 3, 4, 5, 6, 7, 8, 9, 10,
            11, 12, 13, 14, 15, 16, 17, 18, 19, 20
        };

        // Caps rendering at 60 frames per second on platforms that honour targetFrameRate.
        Application.targetFrameRate = 60;

        Vector3 vb = mainButtonGroup.transform.FindChild("ButtonPlay").gameObject.transform.position;        

    }

    // Use this for initialization
    void Start()
    { 
        // Gets the running Android activity from UnityPlayer's static currentActivity and calls
        // its Java method ShowAll with an empty string. Every native call in this class repeats
        // the same two-step lookup.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        jo.Call("ShowAll", new object[] { string.Empty });

        StartCoroutine(FixNGuiDisplayProblem());

        CoinDailyTipDialog(); //Coin Daily Tip Dialog 


        // These defaults stay in force for the 3:2, 4:3, 5:4 and unknown ratios, whose cases
        // change nothing.
        float fov = 60f;
        float zOffset = 0;

        ScreenAspectRatio ar = SyvolinHelper.GetScreenAspectRatio();

        switch (ar)
        {
            case ScreenAspectRatio.AR_16_10_1920x1200:
                fov = 63.25f;
                zOffset = -30.6f;
                break;
            case ScreenAspectRatio.AR_16_9_1024x600:
                fov = 66.5f;
                zOffset = -62f;
                break;
            case ScreenAspectRatio.AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576:
                fov = 68.8f;
                zOffset = -84f;
                break;
            case ScreenAspectRatio.AR_3_2_480x320_960x640:
                break;
            case ScreenAspectRatio.AR_4_3_640x480_1024x768:
                break;
            case ScreenAspectRatio.AR_5_4_1280x1024:
                break;
            case ScreenAspectRatio.AR_5_3_800x480:
                fov = 65.4f;
                zOffset = -52f;
                break;
            case ScreenAspectRatio.AR_Unknown:
            default:
                break;

        }

        // The camera named "Camera-NGUI3D" gets the chosen field of view. Every other camera is
        // shifted along world z by zOffset instead. For example, on a 5:3 screen a camera at z 0
        // ends up at z -52.
        Camera[] gcameras = Camera.allCameras;

        foreach (Camera cc in gcameras)
        {
            if (cc.name.Equals("Camera-NGUI3D"))
                cc.fieldOfView = fov;
            else
            {
                Vector3 va = cc.transform.position;
                cc.transform.position = new Vector3(va.x, va.y, va.z + zOffset);
            }
        }

        // The installed check guards the banner install, so Start does not request a second banner
        // over an existing one.
        if (!XCodeFunctionCaller.SyvolinMe_IsAdInstalled())
        {
            XCodeFunctionCaller.SyvolinMe_InstallAdBanner();
        }


        // Mute or Unmute
        GameObject goCkSound = GameObject.Find("Checkbox-Sound");
        GameObject goCkMusic = GameObject.Find("Checkbox-Music");

        // The sound checkbox is ticked when isMutedBg is 0, the value OnMuteActivate writes when
        // muting. A missing key reads as 1, so the box starts unticked on the first run.
        if (null != goCkSound)
        {
            UICheckbox ckSound = goCkSound.GetComponent<UICheckbox>();
            if (null != ckSound)
            {
                int isMutedBgCheck = PlayerPrefs.GetInt("isMutedBg", 1);
                if (0 == isMutedBgCheck)
                {
                    ckSound.isChecked = true;
                }
                else
                {
                    ckSound.isChecked = false;
                }
            }
        }

        // The music checkbox follows isMuted directly: 1 means ticked, and 0 or a missing key
        // means unticked.
        if (null != goCkMusic)
        {
            UICheckbox ckMusic = goCkMusic.GetComponent<UICheckbox>();
            if (null != ckMusic)
            {
                int isMutedSeCheck = PlayerPrefs.GetInt("isMuted", 0);
                if (0 == isMutedSeCheck)
                {
                    ckMusic.isChecked = false;
                }
                else
                {
                    ckMusic.isChecked = true;
                }
            }
        }
        showBanner();

        // "install" reads as "true" when the key is absent, so the first Start adds 100 coins and
        // then stores "false" so later runs skip the bonus. The coins are added before the flag is
        // written, so quitting between the two steps grants the bonus again.
        if (PlayerPrefs.GetString("install", "true").Equals("true"))
        {
            CoinDbo cdbo = new CoinDbo();
            cdbo.AddCoin(100); //Welcome Bonus

            PlayerPrefs.SetString("install", "false");

        }
    }

    /// <summary>
    /// Picks the _cn sprite names for a Chinese system language and the _en names otherwise. The
    /// dim buttons get the same names as the normal ones. Each of the seven UIWidget fields must be
    /// non-null and carry a UISprite, or a NullReferenceException is thrown.
    /// </summary>
    public void SetMainMenuButton()
    {

        if (Application.systemLanguage == SystemLanguage.Chinese)
        {

            mainTitle.GetComponent<UISprite>().spriteName = "index_title_cn";
            easyButton.GetComponent<UISprite>().spriteName = "index_button_easy_cn";
            normalButton.GetComponent<UISprite>().spriteName = "index_button_normal_cn";
            hardButton.GetComponent<UISprite>().spriteName = "index_button_hard_cn";
            easyButtonDim.GetComponent<UISprite>().spriteName = "index_button_easy_cn";
            normalButtonDim.GetComponent<UISprite>().spriteName = "index_button_normal_cn";
            hardButtonDim.GetComponent<UISprite>().spriteName = "index_button_hard_cn";
        }
        else
        {
            mainTitle.GetComponent<UISprite>().spriteName = "index_title_en";
            easyButton.GetComponent<UISprite>().spriteName = "index_button_easy_en";
            normalButton.GetComponent<UISprite>().spriteName = "index_button_normal_en";
            hardButton.GetComponent<UISprite>().spriteName = "index_button_hard_en";
            easyButtonDim.GetComponent<UISprite>().spriteName = "index_button_easy_en";
            normalButtonDim.GetComponent<UISprite>().spriteName = "index_button_normal_en";
            hardButtonDim.GetComponent<UISprite>().spriteName = "index_button_hard_en";

        }


    }

    /// <summary>
    /// Pauses or resumes the AudioSource on this object. The stored flag is inverted: isMutedBg is
    /// 0 while muted and 1 while playing.
    /// </summary>
    public void OnMuteActivate(bool isMuted)
    {
        if (isMuted)
        {
            audio.Pause();
            PlayerPrefs.SetInt("isMutedBg", 0);
        }
        else
        {
            audio.Play();
            PlayerPrefs.SetInt("isMutedBg", 1);
        }
    }

    private bool isMusicMuted = false;

    /// <summary>
    /// Muting writes isMuted only after setMusic's 0.5 s delay, while unmuting writes 0 at once. If
    /// the box is untoggled within that half second, the coroutine leaves isMuted at 0.
    /// </summary>
    public void OnMuteActivate2(bool isMuted)
    {
        isMusicMuted = isMuted;
        if (isMuted)
        {
            StartCoroutine(setMusic());
        }
        else
        {
            PlayerPrefs.SetInt("isMuted", 0);
        }
    }

    private IEnumerator setMusic()
    {

        yield return new WaitForSeconds(0.5f);
        if (isMusicMuted)
            PlayerPrefs.SetInt("isMuted", 1);
    }


    public IEnumerator FixNGuiDisplayProblem()
    {
        yield return new WaitForSeconds(1f);

    }

    /// <summary>
    /// int.Parse throws a FormatException on non-numeric text; for example, "3" sets recomcount to
    /// 3.
    /// </summary>
    void messgae(string count)
    {

        recomcount = int.Parse(count);

    }

    // Update is called once per frame
    void Update()
    {

        // Unity raises Escape for the Android back key, so pressing back asks the native activity
        // for an exit ad.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            showExitAD();
        }

    }


    void OnDestroy()
    {

    }

    /// <summary>
    /// Hides both button groups and centres the exit panel on its parent's origin;
    /// ExitGamePanelMsgCloseX reverses these steps.
    /// </summary>
    void ShowExitGamePanel()
    {
        mainButtonGroup.SetActive(false);
        miniButtonGropu.SetActive(false);
        yesOrNoExitPanel.SetActive(true);
        yesOrNoExitPanel.transform.localPosition = Vector3.zero;
    }

    void ExitGamePanelMsgCloseX()
    {
        mainButtonGroup.SetActive(true);
        miniButtonGropu.SetActive(true);
        yesOrNoExitPanel.SetActive(false);
    }

    void ExitGamePanelMsgGotoYes()
    {
        MsgExitApp();
    }

    void ExitGamePanelMsgGotoNo()
    {
        ExitGamePanelMsgCloseX();
    }

    /// <summary>
    /// Removes the banner while the groups are hidden. LeaderboardPanelMsgCloseX reinstalls it, so
    /// these two calls must stay paired.
    /// </summary>
    void ShowLeaderboardPanel()
    {
        mainButtonGroup.SetActive(false);
        miniButtonGropu.SetActive(false);

        XCodeFunctionCaller.SyvolinMe_UninstallAdBanner();
    }

    void LeaderboardPanelMsgCloseX()
    {
        mainButtonGroup.SetActive(true);
        miniButtonGropu.SetActive(true);

        XCodeFunctionCaller.SyvolinMe_InstallAdBanner();
    }

    /// <summary>
    /// targetSceneName must be set before the "Loading" scene is requested.
    /// </summary>
    void ContinuePanelMsgGotoYes()
    {
        LoadingController.targetSceneName = "EasyClixClassic";
        Application.LoadLevel("Loading");
    }

    void ContinuePanelMsgGotoNO()
    {
        LoadingController.targetSceneName = "EasyClixClassic";
        Application.LoadLevel("Loading");
    }

    void ContinuePanelMsgGotoCloseX()
    {
        mainButtonGroup.SetActive(true);
        miniButtonGropu.SetActive(true);
        yesOrNoContinuePanel.SetActive(false);
    }


    private void MsgGotoPlayClassic()
    {

        Debug.Log("SubLevel:");
        StartCoroutine(GotoPlayClassic());

    }

    /// <summary>
    /// Waits 0.6 s, sets paramInt to 1, then requests the "Levels" scene. The playStatus assignment
    /// after LoadLevel still runs in this same coroutine step.
    /// </summary>
    IEnumerator GotoPlayClassic()
    {
        yield return new WaitForSeconds(0.6f);
        LoadingController.paramInt = 1;
        Application.LoadLevel("Levels");
        LoadingController.gameStatus.playStatus = PlayStatus.Start; //設定遊戲狀態為開始。        
        yield return new WaitForSeconds(0f);
    }

    private void MsgGotoPlayTimeAttack()
    {
        StartCoroutine(GotoPlayTimeAttack());
    }

    /// <summary>
    /// Waits 0.5 s, chooses SubLevel 1 directly, then creates a LevelStart and calls its Start
    /// itself instead of leaving that to the engine.
    /// </summary>
    IEnumerator GotoPlayTimeAttack()
    {
        yield return new WaitForSeconds(0.5f);
        LoadingController.paramInt = 1;
        LevelManager.currentChoose = ChooseLevel.SubLevel; //沒有 MainLevel，直接指定 SubLevel        
        LevelManager.clickedLevel = 1; //TimeAttack 模式選關為 SubLevel 1

        LevelStart levelStart = new LevelStart(); //選 Sub Level 
        levelStart.Start();
    }

    private void MsgGotoPlayNightmare()
    {

        StartCoroutine(GotoPlayNightmare());
    }

    /// <summary>
    /// Same sequence as time attack, but with a 0.6 s delay and 2 for both paramInt and
    /// clickedLevel.
    /// </summary>
    IEnumerator GotoPlayNightmare()
    {
        yield return new WaitForSeconds(0.6f);
        LoadingController.paramInt = 2;
        LevelManager.currentChoose = ChooseLevel.SubLevel; //沒有 MainLevel，直接指定 SubLevel        
        LevelManager.clickedLevel = 2; //SubLeve 2
        LevelStart levelStart = new LevelStart(); //選 Sub Level 
        levelStart.Start();
    }



    /// <summary>
    /// Asks the native activity to run GetFeedBack with an empty argument.
    /// </summary>
    private void MsgGotoFeedback()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("GetFeedBack", new object[] { string.Empty });
    }


    private void MsgGotoLeaderboard()
    {
        ShowLeaderboardPanel();
    }

    private void MsgGotoMoreGame()
    {
        SyvolinHelper.GotoAllGameBySyvolinMe();
    }

    private void MsgGotoHelp()
    {

    }

    private void MsgExitApp()
    {
        Application.Quit();
    }

    /// <summary>
    /// Runs each time the app is paused, so every trip to the background schedules a local
    /// notification.
    /// </summary>
    void OnApplicationPause(bool pause)
    {

        if (pause)
        {
            SyvolinHelper.SetOneLocalNotificationBy24hours();
        }
    }

    /// <summary>
    /// Calls the native openShareGame with a fixed argument string.
    /// </summary>
    void OnOpenGPlus()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("openShareGame", new object[] { "3,Camera" });

    }

    void OnOpenGPlusRank()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("openBack", new object[] { string.Empty });

    }

    void OnOpenRate()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("openReview", new object[] { string.Empty });

    }


    public void showBanner()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("showBanner", new object[] { string.Empty });
    }

    public void showExitAD()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("showExitAD", new object[] { string.Empty });
    }

    /// <summary>
    /// Calling this method directly runs nothing; it must be started with StartCoroutine. The
    /// native getGoogleState call comes 0.5 s later.
    /// </summary>
    public IEnumerator getGoogleState()
    {
        yield return new WaitForSeconds(0.5f);

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        // get google play state
        jo.Call("getGoogleState", new object[] { string.Empty });
    }

    //---Coin Daily Tip Dialog 
    public void CoinDailyTipDialog()
    {
        // GameObject.Find returns only active objects, so a panel that starts inactive is not
        // found and stays hidden.
        GameObject panelCoinDailyTip = GameObject.Find("Panel-CoinDailyTip");
        if (panelCoinDailyTip != null)
        {
            panelCoinDailyTip.SetActive(true);
        }
    }
}
