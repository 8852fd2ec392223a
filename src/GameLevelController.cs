/*
 * Runs one puzzle level scene: it places the cameras for the screen aspect, loads a board
 * description from a JSON resource and hands its size to BunTableController. Each frame it polls
 * shared state in LoadingController to choose between stage clear, an offer to buy extra steps,
 * and game over. The result dialogs are shown through button animations, and their show and hide
 * callbacks call back into this class to move the status on, start the next level or leave through
 * the Loading scene. Scores are kept in PlayerPrefs as strings, coins are spent through CoinDbo,
 * and some features are requested from the Android activity by method name.
 */
using UnityEngine;
using System.Collections;
using LitJson;
public class GameLevelController : MonoBehaviour
{
    /// <summary>
    /// <para>新版 星星相关</para>
    /// </summary>
    public GameObject starLabel, starText;
    public GameObject coinLabel, coinText;
    public GameObject highscoreLable, highscoreText;
    public GameObject google;
    public UIButton firstBtn, secondBtn, thirdBtn;
    /// <summary>
    /// _filledsprite fades toward black while _isDark is set; see Update.
    /// </summary>
    public UIFilledSprite _filledsprite; //全屏关闭掉的暗
    public UIFilledSprite _filledaprite2; //百宝箱
    public UIFilledSprite _filledsprite3;  //教程暗

    public GameObject _filledsprite3father;
    /// <summary>
    /// Current alpha of each fade overlay; each only grows in Update and is capped at 0.75.
    /// </summary>
    private float _colourtint;
    private float _colourtint2;
    private float _colourint3;
    public int normalBoardBottomPos;
    public UnityEngine.Camera gameCamera2D;
    public UnityEngine.Animation stepAni;
    public GameObject panelStageClear;
    public GameObject panelGameMenu;
    public GameObject panelGameOver;
    public GameObject panelStepTip;
    public GameObject bottomShop;
    /// <summary>
    /// Cached result of looking up the menu button group; SetEnableMenuButton explains why the
    /// cache matters.
    /// </summary>
    private GameObject goBtnMenu;
    /// <summary>
    /// Latch that lets Update show a stage result only once. It is true at level start and after
    /// buying steps, and cleared when stage clear or the step offer is shown.
    /// </summary>
    private bool gameOver = true;

    private UILabel bombText;
    private UILabel crossText;
    private UILabel colourText;
    private UILabel bulldozerText;

    /// <summary>
    /// 获得的星星( 游戏结束BG使用的星星动画 ）
    /// </summary>
    public UIWidget firstStar;
    public UIWidget secondStar;
    public UIWidget thirdStar;

    public static bool isFirstStart;
    public static bool isSecondStart;
    public static bool isThriedStart;
    /// <summary>
    /// Level index copied from LoadingController in EnterGameNextLevel; the board file loaded is
    /// this value plus one.
    /// </summary>
    public int nowGridIndex = 1;
    private static GameLevelController instance = null;

    public UISprite shadeBackGround;

    public UILabel GameWinHighScore;
    public UILabel GameOverHighScore;
    public UILabel PauseHighScore;
    private float shadeAlpha;

    /// <summary>
    /// Layout sizes in pixels used to size the grid: the usable board width is normalScreenWidth
    /// minus normalBoardWidth on each side, split evenly across the columns.
    /// </summary>
    public int normalBunWidth = 82;
    public int normalScreenWidth = 640;
    public int normalBoardWidth = 5;
    /// <summary>
    /// Coin store used to spend coins on extra steps and to add coins in GetCoin.
    /// </summary>
    CoinDbo dbo = new CoinDbo();

    /// <summary>
    /// 不同级别的列表
    /// </summary>
    public static GameSizeItem[] gsItems = new GameSizeItem[]{
       new GameSizeItem(8, 9, 100.0f, 0.390625f, 7),
        new GameSizeItem(8, 9, 100.0f, 0.390625f, 7),
          new GameSizeItem(8, 16, 100.0f, 0.390625f, 7),
          new GameSizeItem(5, 5, 85.71429f, 0.33482143f, 5),
         new GameSizeItem(7, 7, 85.71429f, 0.33482143f, 7),
          new GameSizeItem(5, 5, 85.71429f, 0.33482143f, 6),
        new GameSizeItem(6, 6, 85.71429f, 0.33482143f, 7),

    };

    public static GameLevelController Instance
    {
        // Set by the first Awake; null before that.
        get { return instance; }
    }

    /// <summary>
    /// <para>获得camera</para>
    /// </summary>
    public Camera GameCamera
    {
        get { return gameCamera2D; }
    }

    /// <summary>
    /// <para>当前所到达的等级</para>
    /// </summary>
    public int NowGridLevel
    {
        get { return nowGridIndex; }
    }

    private void Awake()
    {
        // A second controller removes only its own component and keeps the first one as the
        // instance.
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;

        // Recomputes each preset's grid width and scale from the screen layout, replacing whatever
        // width and scale the table was built with; the loop bound matches the seven presets. With
        // 8 columns: (640 - 5*2) / 8 = 78.75 wide, and 78.75 / 82 gives a scale of about 0.96.
        for (int i = 0; i < 7; i++)
        {
            gsItems[i].gridWidth = (float)(normalScreenWidth - normalBoardWidth * 2) / gsItems[i].columns;
            gsItems[i].bunScale = (gsItems[i].gridWidth) / normalBunWidth;
        }


        // The fade steps in Update are added per frame, not per second, so their timing depends on
        // this rate.
        Application.targetFrameRate = 60;
    }

    private void Start()
    {
        // Optional label for showing the screen size; every use checks it for null, so the scene
        // works without it.
        GameObject testGo = GameObject.Find("TestNumberC");
        UILabel uiLable = null;
        if (null != testGo)
        {
            uiLable = testGo.GetComponent<UILabel>();
        }

        // bottomShop must have children named Price1 to Price4, each holding a UILabel.
        bombText = bottomShop.transform.FindChild("Price1").GetComponent<UILabel>();
        crossText = bottomShop.transform.FindChild("Price2").GetComponent<UILabel>();
        colourText = bottomShop.transform.FindChild("Price3").GetComponent<UILabel>();
        bulldozerText = bottomShop.transform.FindChild("Price4").GetComponent<UILabel>();

        shadeBackGround.enabled = false;
        
        // Defaults kept for the aspect cases that set nothing: 3:2, 4:3, 5:4 and unknown screens
        // keep a field of view of 60 and a camera z of 0.
        float fovy = 60.0f;
        float cameraZ = 0.0f;
        ScreenAspectRatio eratio = SyvolinHelper.GetScreenAspectRatio();
        switch (eratio)
        {
            case ScreenAspectRatio.AR_16_10_1920x1200:
                {
                    string msg = "Android 16:10 W=" + Screen.width.ToString() + " H=" + Screen.height.ToString();
                    if (null != uiLable)
                    {
                        uiLable.text = msg;
                    }
                    fovy = 63.25f;
                    cameraZ = -30.6f;
                }
                break;
            case ScreenAspectRatio.AR_16_9_1024x600:
                {
                    string msg = "Android 1024x600 W=" + Screen.width.ToString() + " H=" + Screen.height.ToString();
                    if (null != uiLable)
                    {
                        uiLable.text = msg;
                    }
                    fovy = 66.5f;
                    cameraZ = -62f;
                }
                break;
            case ScreenAspectRatio.AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576:
                {
                    string msg = "Android 16:9 W=" + Screen.width.ToString() + " H=" + Screen.height.ToString();
                    if (null != uiLable)
                    {
                        uiLable.text = msg;
                    }
                    fovy = 68.8f;
                    cameraZ = -84f;
                }
                break;
            case ScreenAspectRatio.AR_3_2_480x320_960x640:
                {
                    string msg = "Android 3:2 W=" + Screen.width.ToString() + " H=" + Screen.height.ToString();
                    if (null != uiLable)
                    {
                        uiLable.text = msg;
                    }
                }
                break;
            case ScreenAspectRatio.AR_4_3_640x480_1024x768:
                {
                    string msg = "Android 4:3 W=" + Screen.width.ToString() + " H=" + Screen.height.ToString();
                    if (null != uiLable)
                    {
                        uiLable.text = msg;
                    }
                }
                break;
            case ScreenAspectRatio.AR_5_4_1280x1024:
                {
                    string msg = "Android 5:4 W=" + Screen.width.ToString() + " H=" + Screen.height.ToString();
                    if (null != uiLable)
                    {
                        uiLable.text = msg;
                    }
                }
                break;
            case ScreenAspectRatio.AR_5_3_800x480:
                {
                    string msg = "Android 5:3 W=" + Screen.width.ToString() + " H=" + Screen.height.ToString();
                    if (null != uiLable)
                    {
                        uiLable.text = msg;
                    }
                    fovy = 65.4f;
                    cameraZ = -52f;
                }
                break;
            case ScreenAspectRatio.AR_Unknown:
            default:
                {
                    string msg = "Android Unknown W=" + Screen.width.ToString() + " H=" + Screen.height.ToString();
                    if (null != uiLable)
                    {
                        uiLable.text = msg;
                    }
                }
                break;
        }

        // The two game cameras get only their z changed, keeping x and y; every other camera, UI
        // ones included, gets the field of view instead. EnterGameNextLevel runs last, so the
        // board is built after the cameras are placed.
        Camera[] allCameras = Camera.allCameras;
        foreach (Camera ca in allCameras)
        {
            if (ca.name.Equals("Camera-Game-3D") || ca.name.Equals("Camera-Game-Frame"))
            {
                Vector3 pos = ca.transform.position;
                ca.transform.position = new Vector3(pos.x, pos.y, cameraZ);
            }
            else
            {
                ca.fieldOfView = fovy;
            }
        }

        EnterGameNextLevel();
    }

    private void Update()
    {
        // Adding 0.02 alpha per frame brings the step offer overlay to its 0.75 cap in about 38
        // frames, near two thirds of a second at 60 fps.
        if (_isDark)
        {
            this._colourtint += 0.02f;
            if (this._colourtint > 0.75f)
            {
                this._colourtint = 0.75f;
            }
            this._filledsprite.color = new Vector4(0, 0, 0, _colourtint);
        }

        // The treasure chest overlay fades at half that speed: 75 frames to reach 0.75.
        if (this.shadeBackGround.enabled)
        {
            this._colourtint2 += 0.01f;
            if (this._colourtint2 > 0.75f)
            {
                this._colourtint2 = 0.75f;
            }
            this._filledaprite2.color = new Vector4(0, 0, 0, _colourtint2);
        }

        // The tutorial overlay fades only while an object named DarkLayer-FullScreen1 exists; the
        // lookup runs every frame.
        GameObject darkLayer = GameObject.Find("DarkLayer-FullScreen1");
        if (darkLayer != null)
        {
            this._colourint3 += 0.015f;
            if (this._colourint3 > 0.75f)
            {
                this._colourint3 = 0.75f;
            }
            this._filledsprite3.color = new Vector4(0, 0, 0, _colourint3);
        }

        //Android KeyEvent.KEYCODE_MENU 按键的响应
        if (Input.GetKeyDown(KeyCode.Menu))
        {
            // The menu key works only after goBtnMenu has been found once, while Escape needs only
            // the Play status; both press the menu button through its click animation.
            if (goBtnMenu != null)
            {
                    if (LoadingController.gameStatus.playStatus == PlayStatus.Play)
                    {
                        SyvolinHelper.CallAnimationOnClickWihtUIButton("Button_ShowMenu");
                    }
            }
        }
            //Android KeyEvent.KEYCODE_BACK按键的响应
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (LoadingController.gameStatus.playStatus == PlayStatus.Play)
            {
                SyvolinHelper.CallAnimationOnClickWihtUIButton("Button_ShowMenu");
            }
        }

        // Game over fires only after every running bun has settled; setting Failed right after
        // stops it from firing again on the next frame.
        if (LoadingController.gameStatus.playStatus == PlayStatus.Die && LoadingController.runingBunCount == 0)
        {
            OnGameOver();
            LoadingController.gameStatus.playStatus = PlayStatus.Failed;
        }
        else if (LoadingController.gameStatus.playStatus == PlayStatus.Play && LoadingController.runingBunCount == 0)
        {
            // A target counts as met only when its Rest is at least its Total; any target whose
            // Total is above its Rest blocks the clear. Example: Total 10 and Rest 4 give dif 6,
            // so passed becomes false.
            bool passed = true;
            foreach (TargetValue tv in LoadingController.gameTarget.List)
            {
                int dif = tv.Total - tv.Rest;
                if (dif > 0)
                {
                    passed = false;
                }
            }
            // With no steps left, a met target clears the stage and an unmet one shows the step
            // offer, once. With steps left, an unmet target just lets play go on.
            if (LoadingController.gameTarget.Rest <= 0)
            {
                Debug.Log("<=0");
                if (passed && gameOver)
                {
                    gameOver = false;
                    OnGameStageClear();
                }
                else if (gameOver)
                {
                    Debug.Log("Buy step");
                    OnShowPayForStepDialog();
                    gameOver = false;
                }
            }
            else
            {
                if (passed && gameOver)
                {
                    gameOver = false;
                    OnGameStageClear();

                }
            }

        }

        // The shade alpha stops growing once it passes 200/255 (about 0.784); the last step can
        // overshoot to about 0.8.
        if (this.shadeBackGround.enabled && shadeAlpha <= 200f / 255f)
        {
            shadeAlpha += 0.02f;
            shadeBackGround.alpha = shadeAlpha;
        }
    }

    /// <summary>
    /// Looks up the front UI camera by name on every call; nothing happens if the object or its
    /// Camera is absent.
    /// </summary>
    public void SetEnableFontCamera(bool isEnabled)
    {
        GameObject cameraFront = GameObject.Find("Camera-UIRoot3D-Front");
        if (null != cameraFront)
        {
            Camera ca = cameraFront.GetComponent<Camera>();
            if (null != ca)
            {
                ca.enabled = isEnabled;
            }
        }
    }
    /// <summary>
    /// Returns false when the front camera cannot be found, the same as when it is disabled.
    /// </summary>
    public bool GetFontCameraEnable()
    {
        GameObject cameraFront = GameObject.Find("Camera-UIRoot3D-Front");
        if (null != cameraFront)
        {
            Camera ca = cameraFront.GetComponent<Camera>();
            if (null != ca)
            {
                return ca.enabled;
            }
        }
        return false;
    }
    public void SetEnableMenuButton(bool isEnable)
    {
        // The group is cached on first lookup because GameObject.Find returns only active objects;
        // without the cache, a group hidden by SetEnableMenuButton(false) could not be found again
        // to show it.
        if (null == goBtnMenu)
        {
            goBtnMenu = GameObject.Find("Group-GameButtonSuspend");
        }
        if (null != goBtnMenu)
        {
            goBtnMenu.SetActive(isEnable);
        }
    }

    /// <summary>
    /// <para>按剩余步数计算星星</para>
    /// </summary>
    public void SetGameStars()
    {
        // Each check overwrites the last, so the highest threshold reached wins. With Total 20:
        // Rest 3 gives 1 star, Rest 4 (20% of 20) gives 2 and Rest 10 (50%) gives 3. A negative
        // Rest leaves stars at its previous value.
        int rest = LoadingController.gameTarget.Rest;
        int total = LoadingController.gameTarget.Total;
        if (rest >= 0)
        {
            LoadingController.gameStatus.stars = 1;
        }
        if (rest >= total * 0.2)
        {
            LoadingController.gameStatus.stars = 2;
        }
        if (rest >= total * 0.5)
        {
            LoadingController.gameStatus.stars = 3;
        }
    }

    /// <summary>
    /// <para>一张表-游戏结束-显示</para>
    /// </summary>
    public void OnGameStageClear()
    {
        // Stars are computed before StarEffect starts because the coroutine reads them. The panel
        // check keeps a second call from replaying the show animation, but the counter and score
        // writes still run on every call.
        SetGameStars();
        shadeBackGround.enabled = true;

        if (!panelStageClear.activeSelf)
        {
            StartCoroutine(StarEffect());

            SetEnableFontCamera(true);
            SetEnableMenuButton(true);
            SyvolinHelper.CallAnimationOnClickWihtUIButton("Button-StageClear_Show");
        }
        LoadingController.currentGameCount++;

        // Scores are stored as decimal strings, and ulong.Parse throws if a saved value is not a
        // number. The top score is replaced only when beaten, while the total always grows by this
        // game's score: a saved total of 500 plus 120 becomes 620.
        ulong oldHS = 0;
        ulong hs = LoadingController.gameStatus.totalScore;
        oldHS = ulong.Parse(PlayerPrefs.GetString(Const.KEY_TOP_SCORE, "0"));

        if (hs > oldHS)
        {
            PlayerPrefs.SetString(Const.KEY_TOP_SCORE, "" + hs);
        }

        ulong oldTotalScore = ulong.Parse(PlayerPrefs.GetString(Const.KEY_TOTAL_SCORE, "0"));
        oldTotalScore += hs;
        PlayerPrefs.SetString(Const.KEY_TOTAL_SCORE, "" + oldTotalScore);
        GameWinHighScore.text = PlayerPrefs.GetString(Const.KEY_TOP_SCORE, "0");
        // Every third finished game (counts 3, 6, 9) asks the Android activity for its table
        // screen; clears and game overs share this counter.
        if (LoadingController.currentGameCount % 3 == 0)
        {
            showTableScreen(4);
        }
    }
    /// <summary>
    /// 游戏结束后的动画效果
    /// </summary>
    /// <returns></returns>
    IEnumerator StarEffect()
    {


        // Waits 1.55 s, then raises the star flags in order, spaced 0.35 s apart for two stars and
        // 0.4 s for three. The trailing waits only delay the end of the coroutine, and any other
        // star count sets no flag.
        if (LoadingController.gameStatus.stars == 1)
        {
            yield return new WaitForSeconds(1.55f);
            isFirstStart = true;

        }
        else if (LoadingController.gameStatus.stars == 2)
        {
            yield return new WaitForSeconds(1.55f);
            isFirstStart = true;
            yield return new WaitForSeconds(0.35f);
            isSecondStart = true;
            yield return new WaitForSeconds(0.35f);

        }
        else if (LoadingController.gameStatus.stars == 3)
        {

            yield return new WaitForSeconds(1.55f);
            isFirstStart = true;
            yield return new WaitForSeconds(0.4f);
            isSecondStart = true;
            yield return new WaitForSeconds(0.4f);
            isThriedStart = true;
            yield return new WaitForSeconds(0.85f);
        }

        
    }
    /// <summary>
    /// <para>一张表-表格-显示</para>
    /// </summary>
    public void OnGameTableLoaded()
    { 
        // Hides the front camera at once but re-enables the menu button only after 2 seconds.
        SetEnableFontCamera(false);
        StartCoroutine(SetEnableMenuButtonByDelay(true, 2f));
    }
    IEnumerator SetEnableMenuButtonByDelay(bool enabled, float delay)
    {
        yield return new WaitForSeconds(delay);
        SetEnableMenuButton(enabled);
    }
    /// <summary>
    /// <para>一张表-表格-消失 已消失</para>
    /// </summary>
    public void OnGameTableUnloaded()
    {
    }
    /// <summary>
    /// 一张表-游戏结束-显示完成
    /// </summary>
    public void OnStageClearShowed()
    {
        // Stops all running iTween tweens once the clear dialog is in place, then tells the dialog
        // controller its animation is done.
        LoadingController.gameStatus.playStatus = PlayStatus.Clear;
        iTween.Stop();
        DialogStageClearController.Instance.OnDialogAnimationStop();
    }


    /// <summary>
    /// <para>惊喜值页面-关闭</para>
    /// </summary>
    public void OnFreeCoinClose()
    {
    }

    /// <summary>
    /// Set when the step offer opens; Update darkens _filledsprite while it is true.
    /// </summary>
    private bool _isDark = false;
    private bool isBuyStep = false;

    /// <summary>
    /// <para>等下是 购买步数</para>
    /// </summary>
    public void OnShowPayForStepDialog()
    {
        // Toggles state: the first call shows the step offer, darkens the screen and sets Buying.
        // A call while the offer is pending instead clears the flag and sets Die.
        if (!isBuyStep)
        {
            isBuyStep = true;
            Animation anim = panelStepTip.GetComponent<Animation>();
            panelStepTip.gameObject.SetActive(true);
            // Forces the clip speed positive because OnBuyStep negates it to hide the dialog;
            // without this, a later offer would play backwards.
            anim["ShowDialogs"].speed = Mathf.Abs(anim["ShowDialogs"].speed);
            anim.Play("ShowDialogs");
            _isDark = true;

                LoadingController.gameStatus.playStatus = PlayStatus.Buying;
                Debug.Log("OnBuyStep:" + LoadingController.gameStatus.playStatus);
        }
        else
        {
            isBuyStep = false;
            LoadingController.gameStatus.playStatus = PlayStatus.Die;
        }
    }

    public void OnBuyStep()
    {
        // Buying costs 100 coins and adds 3 steps to both Total and Rest, so SetGameStars later
        // judges the remaining steps against the larger total. Re-arming gameOver lets Update show
        // a result again when the new steps run out. If the coins cannot be spent, the payment
        // flow opens and the offer stays up.
        if (dbo.ConsumeCoin(100))
        {
            Animation anim = panelStepTip.GetComponent<Animation>();
            // Negating the speed and replaying runs the show clip backwards, which hides the
            // dialog.
            anim["ShowDialogs"].speed *= -1;
            anim.Play();
            LoadingController.gameTarget.Total += 3;
            LoadingController.gameTarget.Rest += 3;
            gameOver = true;
            isBuyStep = false;
            LoadingController.gameStatus.playStatus = PlayStatus.Play;
        } else
        {
            BuyCoin();
            
        }
    }
    public void OnPopupMenuHided()
    {
        SetEnableFontCamera(true);
    }

    /// <summary>
    /// <para>付费菜单窗口关闭</para>
    /// </summary>
    public void OnPayForStepTipClosed()
    {
        SetEnableFontCamera(false);
        // Moves the tip panel out of view instead of deactivating it. After 0.2 s the status
        // becomes Die, and Update then shows game over once no buns are running.
        panelStepTip.transform.position = new Vector3(-4000, 0, 831);
        StartCoroutine(PayStepTipDelay());

    }

    public IEnumerator PayStepTipDelay()
    {
        yield return new WaitForSeconds(0.2f);
        LoadingController.gameStatus.playStatus = PlayStatus.Die;
    }

    /// <summary>
    /// <para>游戏结束对话框显示</para>
    /// </summary>
    public void OnGameOver()
    {
        // Unlike stage clear, game over updates only the top score and leaves the saved total
        // unchanged.
        shadeBackGround.enabled = true;
        if (!panelGameOver.activeSelf)
        {
            panelGameOver.transform.Find("DialogBox").transform.Find("TotalStarNumber").GetComponent<UILabel>().text = ""+LoadingController.gameStatus.totalScore;

            SetEnableFontCamera(true);
            SetEnableMenuButton(true);
            SyvolinHelper.CallAnimationOnClickWihtUIButton("Button-GameOver_Show");
        }
        LoadingController.currentGameCount++;

        if (LoadingController.currentGameCount % 3 == 0)
        {
            showTableScreen(1);
        }

        ulong oldHS = 0;
        ulong hs = LoadingController.gameStatus.totalScore;
        oldHS = ulong.Parse(PlayerPrefs.GetString(Const.KEY_TOP_SCORE, "0"));

        if (hs > oldHS)
        {
            PlayerPrefs.SetString(Const.KEY_TOP_SCORE, "" + hs);
        }
        GameOverHighScore.text = PlayerPrefs.GetString(Const.KEY_TOP_SCORE, "0");
    }

    /// <summary>
    /// <para>游戏结束显示完毕</para>
    /// </summary>
    public void OnGameOverShowed()
    {
        LoadingController.gameStatus.playStatus = PlayStatus.Failed;
        iTween.Stop();
    }

    /// <summary>
    /// <para>游戏结束要消失了</para>
    /// </summary>
    public void OnGameOverHided()
    {
    }

    /// <summary>
    /// <para>弹出按钮-菜单-显示完毕</para>
    /// </summary>
    public void OnPopupMenuShowed()
    {
    }

    /// <summary>
    /// 我要1个提示按钮
    /// </summary>
    public void OnButtonClick_GetOneTip()
    {
    }


    /// <summary>
    /// <para>菜单按钮-按下</para>
    /// </summary>
    public void OnButtonClick_ShowMenu()
    {
        // Menu openings are counted apart from finished games, and every third opening requests
        // the table screen. The top score label is refreshed from PlayerPrefs each time.
        GameObject goMenu = GameObject.Find("Panel-PopupMenu");
        if (null != goMenu)
        {
            goMenu.SetActive(true);
        }
        LoadingController.currentGameStopCount++;

        if (LoadingController.currentGameStopCount % 3 == 0)
        {
            showTableScreen(1);
        }
        //拿最高分 加到首页上
        PauseHighScore.text = PlayerPrefs.GetString(Const.KEY_TOP_SCORE, "0");
    }

    public void OnGameTimeOut()
    {
    }


    private void OnSliderChange(float val)
    {
    }

    /// <summary>
    /// <para>下一个关卡</para>
    /// </summary>
    public void EnterGameNextLevel()
    {
        Debug.Log("PlayStatus" + LoadingController.gameStatus.playStatus);
        // Only a Next status advances the level; any other status reloads the current level index,
        // so a retry replays the same board.
        if (LoadingController.gameStatus.playStatus == PlayStatus.Next)
        {
            LoadingController.gameStatus.currentLevel++;

            LoadingController.isTargetBarShow = false;
            BunTableController.Instance.gameAnimation();
        }

        LoadingController.gameStatus.playStatus = PlayStatus.Loading;
        nowGridIndex = LoadingController.gameStatus.currentLevel;
        // Board files are numbered from one: level index 0 loads board/board.1 from Resources. The
        // asset must exist and hold integer row and col fields for the JSON read to succeed.
        string FilePath = "board/board." + (nowGridIndex + 1).ToString();
        Debug.Log("Path:" + FilePath);
        TextAsset binAsset = Resources.Load(FilePath) as TextAsset;
        JsonData jd = JsonMapper.ToObject(binAsset.text);
        int row = (int)(jd["row"]);
        int col = (int)(jd["col"]);

        // Width is split over the same 630-pixel span as in Awake: 7 columns give 90 pixels and a
        // scale of about 1.10. The last GameSizeItem argument is always 5 here.
        float gridWidth = (float)(normalScreenWidth - normalBoardWidth * 2) / col;
        float bunScale = (gridWidth) / normalBunWidth;

        GameSizeItem gs = new GameSizeItem(col, row, gridWidth, bunScale, 5);

        LoadingController.gameSize = gs;
        // The size is set before the table is shown and started; the running-bun count and row
        // index are reset afterwards.
        BunTableController.Instance.SetGameTableSize(gs);
        UserDataController.Instance.BeginNewGame();
        BunTableController.Instance.ShowGameTable();
        BunTableController.Instance.StartGameTable();

        LoadingController.runingBunCount = 0;
        LoadingController.curRowIndex = 0;

        // Re-arms the result latch so Update can end this level.
        gameOver = true;

        // Boards taller than SCREEN_ROWS_COUNT start scrolled. The row height is measured between
        // cells (0,0) and (0,1), and the table moves down by that height for each extra row while
        // the status is Moving. If the limit were 9 and the board had 12 rows, it would move 3
        // rows and curRowIndex would become 2.
        if (gs.rows > Const.SCREEN_ROWS_COUNT)
        {
            GameObject goBunMap = GameObject.Find("BunTable");
            Vector3 vecStart = goBunMap.transform.position;

            GridCell cell1 = BunTableController.Instance.GetGridCellByXY(0, 0);
            GridCell cell2 = BunTableController.Instance.GetGridCellByXY(0, 1);
            LoadingController.bunHeight = (cell2.Bun.transform.position.y - cell1.Bun.transform.position.y);
            Debug.Log("bunHeight" + LoadingController.bunHeight);

            float moveValue = LoadingController.bunHeight * (gs.rows - Const.SCREEN_ROWS_COUNT);

            Vector3 vecEnd = new Vector3(vecStart.x, vecStart.y - moveValue, vecStart.z);

            LoadingController.gameStatus.playStatus = PlayStatus.Moving;
            LoadingController.curRowIndex = (gs.rows - Const.SCREEN_ROWS_COUNT -1);
            BunTableController.Instance.MoveToPosition(goBunMap, vecEnd, 3);
        }

        SetEnableMenuButton(true);
    }

    private void SaveAndQuitGameWithPlaying()
    {
        // Both quit paths store the destination in LoadingController.targetSceneName and then load
        // the Loading scene; this one goes to LevelMain without saving stars.
        iTween.Stop();
        LoadingController.targetSceneName = "LevelMain";
        Application.LoadLevel("Loading");
    }

    private void SaveAndQuitGame()
    {
        // Saves stars through LevelsStore before leaving for the Levels scene.
        LevelsStore levelsStore = new LevelsStore();
        levelsStore.SaveGameStar();
        iTween.Stop();

        LoadingController.targetSceneName = "Levels";
        Application.LoadLevel("Loading");
    }

    /// <summary>
    /// 一张表-游戏结束-消失
    /// </summary>
    public void OnStageClearHided()
    {
        // The next level starts after a 0.2 s delay; the shade is disabled now and again by
        // setShadeBackGround after its zero-second wait.
        StartCoroutine(StartNextLevelGame());

        shadeBackGround.enabled = false;
        BottonShowTeach.isAniminaOver = false;
        this.StartCoroutine(this.setShadeBackGround());
        
    }

    public IEnumerator StartNextLevelGame()
    {
        // Stars are saved before the status becomes Next, so EnterGameNextLevel sees Next and
        // moves to the following level.
        yield return new WaitForSeconds(0.2f);
        UserDataController.Instance.SaveGameStar();
        LoadingController.gameStatus.playStatus = PlayStatus.Next;
        EnterGameNextLevel();
    }


    IEnumerator SaveAndQuitGameStageClear()
    {
        // A zero-second wait still defers the rest of the body past the current frame.
        yield return new WaitForSeconds(0f);
        UserDataController.Instance.SaveGameStar();
        SaveAndQuitGame();
        this.StartCoroutine(this.setShadeBackGround());
        PlayerPrefs.SetString("game_tips", "false");
    }

    IEnumerator QuitGame()
    {
        yield return new WaitForSeconds(0f);
       // Retry loads the scene named here through the Loading scene and resets the game_tips
       // preference to false.
       LoadingController.gameStatus.playStatus = PlayStatus.Retry;
        LoadingController.targetSceneName = "EasyClixClassic";
        Application.LoadLevel("Loading");
        this.StartCoroutine(this.setShadeBackGround());
        PlayerPrefs.SetString("game_tips", "false");
    }
    public IEnumerator setShadeBackGround()
    {
        yield return new WaitForSeconds(0f);
        shadeBackGround.enabled = false;
    }


    /// <summary>
    /// <para>手机挂起</para>
    /// </summary>
    void OnApplicationPause(bool pause)
    {
    }

    public void ButtonQuitApp()
    {
    }

    public void showTableScreen(float s)
    {
        // Android only: gets the current activity through UnityPlayer and calls its
        // showTableScreen method with an empty string.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        jo.Call("showTableScreen", "");
    }
    public IEnumerator tableScreen(float s)
    {
        // Only waits the given number of seconds.
        yield return new WaitForSeconds(s);
    }

    public void onGameAgain()
    {
    }

    public void onGamePause()
    {
    }

    public void UploadTotalScore(string score)
    {
    }

    public void UploadTotalTopScore(string score)
    {



    }



    private void OnOpenGPlus()
    {
    }


    public void ShareQQ() {
        // The three share methods differ only in the leading code, 1, 2 or 3, before the comma in
        // the string passed to openShareGame.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        
        jo.Call("openShareGame", "1,_GameLevelController");
    }

    public void ShareWeiXin() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        
        jo.Call("openShareGame", "2,_GameLevelController");
    }

    public void PengYouQuan() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        jo.Call("openShareGame", "3,_GameLevelController");
    }

    public void BuyCoin() {
        // Opens the activity's payment flow; OnBuyStep calls this when there are too few coins.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        jo.Call ("showDodingPay", "_GameLevelController");
    }

    public void GetCoin(string integral) {
        // Parses the coin amount from text; a non-numeric string makes int.Parse throw before any
        // coins are added.
        dbo.AddCoin(int.Parse(integral));
    }

 }
