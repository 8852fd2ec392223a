/*
 * Drives a Unity level-select screen: a paged grid of sub-level buttons that scrolls sideways by
 * swipe or arrow key, with a tool shop overlay and a coin-purchase dialog drawn above it. Start
 * reads the sound settings, computes a scale from screen width, then builds the shop and buy-coin
 * views in that order, since later views are placed from earlier ones. The static LoadSubLevel
 * fills the unlock, star and paging state from PlayerPrefs, and OnGUI reads that state each frame
 * to draw the grid. Clicks on the overlay buttons route by tag to OnButtonClickHandle. Scene
 * changes go through the Loading scene, with LoadingController's static fields carrying the
 * target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Selects the active screen for OnDraw and Update; only SubLevel enables grid drawing, the coin
/// bar and swipe input.
/// </summary>
public enum ChooseLevel{
	MainLevel=0,
	SubLevel=1,
}
public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Chosen by OnGUISkinChoose: skin480 for screens 480 pixels wide or less, skin otherwise.
	/// </summary>
	public GUISkin skin;
	
	public GUISkin skin480;
	
	public Texture2D[] backgrounds;
	/// <summary>
	/// Static, set to SubLevel by the static LoadSubLevel and read each frame by Update and OnDraw.
	/// </summary>
	public static ChooseLevel currentChoose = ChooseLevel.MainLevel;
	/// <summary>
	/// Zero-based grid index of the last clicked level button; the shop's confirm button passes it
	/// to StartGame.
	/// </summary>
	private int levelIndex = 0;//记录关卡

	public Texture2D shopBabkground;//点击每个游戏时的遮盖背景
	public Texture2D coinBarBackground;//金币条背景
	public Texture2D coinBarXTxture;
	public Texture2D coinBarCoin;//金币图标
	public Texture2D shopBackground;//商店背景
	public Texture2D shopTitle;//商店标题
	public Texture2D shopCoin;//金币图标
	public Texture2D shopSure;//确定按钮
	public Texture2D shopCart;//投放点背景
	public Texture2D shopArrow;//投放点箭头
	public Texture2D itemBomb;//爆炸工具
	public Texture2D itemStep;//增加步数工具
	public Texture2D itemBulldozer;
	public Texture2D integralButton;//积分墙按钮
	public Texture2D bombNumberBg;

	private GuiLinearLayout shopPrice1;
	private GuiLinearLayout shopPrice2;
	private GuiLinearLayout shopPrice3;
	private GuiLinearLayout shopCoinTotal;


	private GuiView shopBg;
	private GuiView coinBar;
	private GuiView shopBgView;
	private GuiView shopTitleView;
	private GuiView shopBombNum50;
	private GuiView shopBombNum100;
	private GuiView shopBombNum200;
	private GuiButton shopSureButton;
	private GuiLinearLayout totalCoinBar;
	private GuiLinearLayout chartLayout;
	private GuiButton shopItemBomb;
	private GuiButton shopItemStep;
	private GuiButton shopItemBulldozer;
	private GuiButton freeButton;

	/// <summary>
	/// Digit textures indexed by value; coin bars, prices and level numbers index this array with a
	/// parsed digit, and the star total also uses its last entry.
	/// </summary>
	public Texture2D[] levelIcons;
	public Texture2D[] buyIcons;
	/// <summary>
	/// Index 0 is drawn for earned stars, index 1 for the rest of the three.
	/// </summary>
	public Texture2D[] starIcons;
	/// <summary>
	/// Three badges drawn under the three carts; ShopParamStart reads indexes 0 to 2.
	/// </summary>
	public Texture2D[] bombIcons;

	private Rect shopBackgroundRect = new Rect ();
	private Rect shopTitleRect = new Rect ();
	private Rect shopSureRect = new Rect ();
	private Rect shopArrowRect = new Rect ();

	private string TAG_SHOP_SURE="sure";
	private string TAG_SHOP_INTEGRAL="integral";
	private int[] cartPrice=new int[3];
	private GuiButton[] chartsArray=new GuiButton[3];
	/// <summary>
	/// Product tags reuse CoinDbo's tool keys, so a button's Tag can be handed straight to
	/// CoinDbo.BuyTool.
	/// </summary>
	private string TAG_SHOP_ADD_STEP=CoinDbo.KEY_TOOL_STEP;
	private string TAG_SHOP_BOMB=CoinDbo.KEY_TOOL_BOMB;
	private string TAG_SHOP_BULLDOZER=CoinDbo.KEY_TOOL_BULLDOZER;
	private float startLeft=0;
	private float top=20;

	/// <summary>
	/// Reference width for realScale; a 960-pixel-wide screen gives realScale 2, doubling every
	/// texture-based size.
	/// </summary>
	public float orginalTargetDeviceWidth=480;
	private float realScale=1.0f;

	
	/// <summary>
	/// True while the tool shop overlay is shown; it blocks level-button clicks and decides what
	/// Escape does.
	/// </summary>
	private bool isShowingBox = false;//显示山下文遮罩
	/// <summary>
	/// Gates swipe handling in Update; cleared when a level opens the shop, set again by Escape or
	/// the buy dialog's close button.
	/// </summary>
	private bool isTouch = true;//滑动开关
	
	/// <summary>
	/// Selects which subLevelsUnlocked entry decides whether level numbers are drawn, and is handed
	/// to LoadingController.paramInt when a game starts.
	/// </summary>
	public static int clickedLevel;//记录游戏类型
	
	private float touchTime;//点击时间
	
	//读取关卡数据 START
	public static List<int> starNumbers = new List<int> ();
	
	/// <summary>
	/// Per parent level, the count of unlocked sub-levels; LoadSubLevel raises these values from
	/// PlayerPrefs and never lowers them.
	/// </summary>
	public static int[] subLevelsUnlocked = new int[3];
	
	public static int[] maxSubLevels = new int[]{80,80,80};
	//读取关卡数据 END
	
	//关卡界面单页参数 START
	public static int numberItemPerRow = 4;//每页每行元素数
	/// <summary>
	/// With 4 per row and 5 rows a page holds 20 levels; the page count, the cell index formula and
	/// the lastplay scroll all rely on that product.
	/// </summary>
	public static int numberRowPerPage = 5;//行数
	//关卡界面单页参数 END
	
	
	//元素数目 START
	public static int numberSubLevelItems = 280;//总元素数
	//元素数目 END
	
	public static List<int> tmpUnlockedSubLevel=new List<int>();//临时Unlock数组
	
	/// <summary>
	/// Sum of all star counts parsed in LoadSubLevel, drawn as the star total.
	/// </summary>
	public static int totalStart=0;
	//初始化滑动启动过渡动力 START
	private bool isDefaultScrolled=false;
	/// <summary>
	/// Set once by StartGame; blocks a second start and silences ButtonSound from then on.
	/// </summary>
	private bool isNewGameStart = false;//开关->防止多次点击
	/// <summary>
	/// Keeps the held back RepeatButton from starting GotoMain more than once.
	/// </summary>
	private bool isBackGame = false;

	#region Buy Integral API
	
	private string TAG_BUYCOIN1=	"buy_button1";
	private string TAG_BUYCOIN2=	"buy_button2";
	private string TAG_BUYCOIN3=	"buy_button3";
	private string TAG_BUYCLOSE=	"buy_closebutton";
	/// <summary>
	/// Names of methods invoked on the Android activity by getIntegral, one per coin pack.
	/// </summary>
	private string INTEGRAL1=	"payMode1";
	private string INTEGRAL2=	"payMode2";
	private string INTEGRAL3=	"payMode3";  
	
	/// <summary>
	/// True while the buy-coin dialog is shown; level buttons ignore clicks while it is set.
	/// </summary>
	private bool isBuyCoinsBox	= false;
	private GuiView BuyCoinBgView;
	private GuiView BuyCoinTitleView;
	private GuiLinearLayout shopCoinLayout1;
	private GuiLinearLayout shopCoinLayout2;
	private GuiLinearLayout shopCoinLayout3;
	private GuiButton buyButton1;
	private GuiButton buyButton2;
	private GuiButton buyButton3;
	private GuiButton buyCloseButton;
	
	private GuiView BuyDiscountView1;
	private GuiView BuyDiscountView2;
	
	public Texture2D BuyCoinsBackGround;
	public Texture2D BuyCoinsTitle;
	public Texture2D BuyCoinsBuyButton1;
	public Texture2D BuyCoinsBuyButton2;
	public Texture2D BuyCoinsBuyButton3;
	public Texture2D BuyCoinsCloseButton;
	
	public Texture2D BuyDiscount1;
	public Texture2D BuyDiscount2;
	
	#endregion

	/// <summary>
	/// Order matters: realScale must be set before any view is sized, and ShopCoin reads
	/// shopBgView, which ShopParamStart creates.
	/// </summary>
	void Start ()
	{
		LoadingController.currentCoinBuyUse = 0;
		SoundMusicStart ();
		PublicParamStart ();
		ShopParamStart ();
		ShopCoin ();
	}
	
	/// <summary>
	/// Runs on every GUI event; the skin is picked before drawing so the named styles used in
	/// DrawSubLevelButtons resolve from it.
	/// </summary>
	void OnGUI ()
	{
		OnGUISkinChoose ();
		OnDraw ();
	}
	
	void Update ()
	{  
		
		// Runs until parsing succeeds: the saved lastplay index becomes a page count (45 gives 2),
		// which ScrollPage adds to the current page. If parsing throws, the flag stays false and
		// the next frame tries again.
		if (!isDefaultScrolled) {
			try {
				int p = int.Parse (PlayerPrefs.GetString ("lastplay", "0"));
				ScrollPage (p / 20);
				isDefaultScrolled = true;//在第0行中间 -》更换第一次滑动屏幕的效果
			} catch (Exception ex) {
			}
		}
		//开关->如果当前界面为子界面&&允许滑动屏幕  则开启滑动屏幕的开关
		if (currentChoose == ChooseLevel.SubLevel && isTouch) {
			// Called every frame, even with no input, because it also advances the page lerp;
			// while the shop is open isTouch is false, so the scroll animation pauses too.
			InputHandleInSubLevels ();
		}

		//电话手机的back键用于返回
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Debug.Log("ESC");
			// Escape closes the shop overlay if it is open, otherwise leaves for LevelMain through
			// the Loading scene; isBuyCoinsBox is not checked here.
			if (isShowingBox==false) {
				//进入mainlevel界面
				LoadingController.targetSceneName = "LevelMain";
				//读取
				Application.LoadLevel ("Loading");
			}else{
				isTouch=true;
				isShowingBox=false;
				Debug.Log("ESC false");
			}
		}  
	}
	
	//音乐控制
	public float volume = 1.0f; // 音量
	public float pitch = 1.0f; //音调
	
	void SoundMusicStart ()
	{
		// Background audio plays only when isMutedBg is 1; a missing key reads as 0 and pauses it.
		// Effect volume is 1 when isMuted is 0 and 0 otherwise.
		if (PlayerPrefs.GetInt ("isMutedBg") == 1) {
			audio.Play (); 
		} else {
			audio.Pause ();
		}  
		
		if (PlayerPrefs.GetInt ("isMuted") == 0) {
			volume = 1.0f; 
		} else {
			volume = 0.0f;
		}
	}
	
	//initialize the screen scale
	void PublicParamStart ()
	{
		// For example, a 720-pixel-wide screen gives 720 / 480 = 1.5.
		realScale = Screen.width / orginalTargetDeviceWidth;
	}
	// Shop Init
	void ShopParamStart ()
	{ 
		//layout thr shop background
		shopBg = new GuiView (shopBabkground.width * realScale * 1.2f, shopBabkground.height * realScale * 1.5f);
		// Builds every shop overlay view, sizing each from its texture times realScale and placing
		// it relative to views made earlier, so the statement order here is a dependency order.
		// The dimming backdrop is stretched to 1.2 by 1.5 of its texture and drawn first by both
		// overlays.
		shopBg.Bacground = shopBabkground;//shoping background

		// coinBar must exist before CreateCoinBar and CreateCoinBars, which read its Height to
		// center their icons vertically.
		coinBar = new GuiView (coinBarBackground.width * realScale, coinBarBackground.height * realScale * 0.8f);
		coinBar.Bacground = coinBarBackground;
		coinBar.ReDraw (0, 0);
		
		//layout coinbar

		CoinDbo coinDbo=new CoinDbo();
		// The coin total is read once here; GetIntegral reruns this method so the displays pick up
		// a new total.
		totalCoinBar = CreateCoinBar (0, 0, coinDbo.CoinNum());

		shopBgView = new GuiView (shopBackground.width * realScale * 0.75f, shopBackground.height * realScale * 0.75f);
		shopBgView.Bacground = shopBackground;
		// Centered on screen: a 480 by 800 screen and a 300 by 400 panel give left 90 and top 200.
		shopBgView.ReDraw ((Screen.width - shopBgView.Width) / 2, (Screen.height - shopBgView.Height) / 2);

		shopTitleView = new GuiView (shopTitle.width * realScale * 0.65f, shopTitle.height * realScale * 0.65f);
		shopTitleView.Bacground = shopTitle;
		shopTitleView.ReDraw (shopBgView.Left + (shopBgView.Width - shopTitleView.Width) / 2, shopBgView.Top);
		
		shopSureButton = new GuiButton (shopSure.width * realScale * 0.7f, shopSure.height * realScale * 0.7f);
		// Sits on the panel's bottom edge, centered horizontally.
		shopSureButton.ReDraw (shopBgView.Left + (shopBgView.Width - shopSureButton.Width) / 2, shopBgView.Bottom - shopSureButton.Height);
		shopSureButton.Bacground = shopSure;
		shopSureButton.Tag = TAG_SHOP_SURE;
		// Each rebuild creates new buttons, so handlers are attached to fresh instances rather
		// than stacked on old ones.
		shopSureButton.OnClick += new GuiButton.OnClickListener (OnButtonClickHandle);
		
		float startL = shopBgView.Left + (shopBgView.Width 
            - (shopCart.width * 3 + shopArrow.width) * realScale) / 2;
		float startT = shopTitleView.Bottom;
		// The carts start at fixed fractions of screen size from the panel's left edge and the
		// title's bottom; each later cart gets a left margin of 5% of screen width.
		chartLayout = new GuiLinearLayout (shopBgView.Left + Screen.width * 0.215f, shopTitleView.Bottom + Screen.height * 0.03f);
		chartLayout.addView (CreateChartView ("cart1"));
		GuiView cart2 = CreateChartView ("cart2");
		GuiView cart3 = CreateChartView ("cart3");
		cart2.Margin = new Rect (Screen.width * 0.05f, 0, 0, 0);
		chartLayout.addView (cart2);
		cart3.Margin = new Rect (Screen.width * 0.05f, 0, 0, 0);
		chartLayout.addView (cart3);
		
		// Read back by tag to get the positioned cart views that the product buttons, badges and
		// price rows are placed against.
		GuiView cart1View = chartLayout.findViewByTag ("cart1");
		GuiView cart2View = chartLayout.findViewByTag ("cart2");
		GuiView cart3View = chartLayout.findViewByTag ("cart3");
		
		// Each product button is centered on its cart and tagged with its CoinDbo key.
		shopItemStep = CreateProductView (itemStep);
		shopItemStep.ReDrawByCenter (cart1View.ViewRect.center);
		shopItemStep.Tag = TAG_SHOP_ADD_STEP;
		
		shopItemBomb = CreateProductView (itemBomb);
		shopItemBomb.ReDrawByCenter (cart2View.ViewRect.center);
		shopItemBomb.Tag = TAG_SHOP_BOMB;

		shopItemBulldozer = CreateProductView (itemBulldozer);
		shopItemBulldozer.ReDrawByCenter (cart3View.ViewRect.center);
		shopItemBulldozer.Tag = TAG_SHOP_BULLDOZER;

		shopPrice1 = CreatePriceView (cart1View.Left + Screen.width * 0.05f, cart1View.Bottom, 50);
		shopPrice2 = CreatePriceView (cart2View.Left + Screen.width * 0.04f, cart2View.Bottom, 100);
		shopPrice3 = CreatePriceView (cart3View.Left + Screen.width * 0.04f, cart3View.Bottom, 200);

		// The three badges share one row: all take their top from cart1View.Bottom, and only their
		// left follows their own cart.
		shopBombNum50 = new GuiView (bombIcons [0].width * realScale * 0.75f, bombIcons [0].height * realScale * 0.75f);
		shopBombNum50.Bacground = bombIcons [0];
		shopBombNum50.ReDraw (cart1View.Left + Screen.width * 0.008f, cart1View.Bottom + Screen.width * 0.01f);
		
		shopBombNum100 = new GuiView (bombIcons [1].width * realScale * 0.75f, bombIcons [1].height * realScale * 0.75f);
		shopBombNum100.Bacground = bombIcons [1];
		shopBombNum100.ReDraw (cart2View.Left + Screen.width * 0.008f, cart1View.Bottom + Screen.width * 0.01f);
		
		shopBombNum200 = new GuiView (bombIcons [2].width * realScale * 0.75f, bombIcons [2].height * realScale * 0.75f);
		shopBombNum200.Bacground = bombIcons [2];
		shopBombNum200.ReDraw (cart3View.Left + Screen.width * 0.008f, cart1View.Bottom + Screen.width * 0.01f);

		//coinBar

		shopCoinTotal = CreateCoinBars (cart1View.Left, cart1View.Bottom + Screen.height * 0.05f, coinDbo.CoinNum());

		freeButton = new GuiButton (integralButton.width * realScale * 0.6f, integralButton.height * realScale * 0.6f);
		// Aligned to the third cart's right edge, then nudged right by 2% of screen width.
		freeButton.ReDraw (cart3View.Right - freeButton.Width + Screen.width * 0.02f, cart3View.Bottom + Screen.height * 0.04f);
		freeButton.Bacground = integralButton;
		freeButton.Tag = TAG_SHOP_INTEGRAL;
		freeButton.OnClick += new GuiButton.OnClickListener (OnButtonClickHandle);


	}


	#region Buy Integral API
	/// <summary>
	/// Builds the buy-coin dialog: a centered panel, a close button near its top-right corner, and
	/// three rows, each a coin amount of 100, 500 or 1000 plus a buy button. Each row's top is the
	/// previous buy button's bottom plus 0.5% of screen height, so the rows must be built in order.
	/// The discount badges sit just left of buttons 2 and 3. It reads shopBgView's width, so it
	/// must run after ShopParamStart.
	/// </summary>
	void ShopCoin(){
		shopBg = new GuiView (shopBabkground.width * realScale * 1.2f, shopBabkground.height * realScale * 1.5f);
		shopBg.Bacground = shopBabkground;
		
		BuyCoinBgView = new GuiView (BuyCoinsBackGround.width * realScale * 0.75f, BuyCoinsBackGround.height * realScale * 0.75f);
		BuyCoinBgView.Bacground = BuyCoinsBackGround;
		BuyCoinBgView.ReDraw ((Screen.width - BuyCoinBgView.Width) / 2, (Screen.height - BuyCoinBgView.Height) / 2);
		

		BuyCoinTitleView = new GuiView (BuyCoinsTitle.width * realScale * 0.75f, BuyCoinsTitle.height * realScale * 0.75f);
		BuyCoinTitleView.Bacground = BuyCoinsTitle;
		BuyCoinTitleView.ReDraw (BuyCoinBgView.Left + (shopBgView.Width - BuyCoinTitleView.Width) / 2, BuyCoinBgView.Top + (BuyCoinTitleView.Height * 2.0f));
		
		buyCloseButton = new GuiButton (BuyCoinsCloseButton.width * realScale * 0.6f, BuyCoinsCloseButton.height * realScale * 0.6f);
		// Inset from the panel's right edge by 1.6 button widths and from its top by 0.4 widths.
		buyCloseButton.ReDraw (BuyCoinBgView.Right - buyCloseButton.Width * 1.6f, BuyCoinBgView.Top + buyCloseButton.Width * 0.4f);
		buyCloseButton.Bacground = BuyCoinsCloseButton;
		buyCloseButton.Tag = TAG_BUYCLOSE;
		buyCloseButton.OnClick += new GuiButton.OnClickListener (OnButtonClickHandle);
		
		shopCoinLayout1 = CreateBuyCoinBars (BuyCoinBgView.Left + Screen.width * 0.18f, BuyCoinTitleView.Bottom + Screen.height * 0.01f, 100);
		buyButton1 = new GuiButton (BuyCoinsBuyButton1.width * realScale * 0.7f, BuyCoinsBuyButton1.height * realScale * 0.7f);
		buyButton1.ReDraw (BuyCoinBgView.Right - buyButton1.Width - Screen.width * 0.18f, BuyCoinTitleView.Bottom + Screen.height * 0.01f);
		buyButton1.Bacground = BuyCoinsBuyButton1;
		buyButton1.Tag = TAG_BUYCOIN1;
		buyButton1.OnClick += new GuiButton.OnClickListener (OnButtonClickHandle);
		
		shopCoinLayout2 = CreateBuyCoinBars (BuyCoinBgView.Left + Screen.width * 0.18f, buyButton1.Bottom  + Screen.height * 0.005f, 500);
		buyButton2 = new GuiButton (BuyCoinsBuyButton2.width * realScale * 0.7f, BuyCoinsBuyButton2.height * realScale * 0.7f);
		buyButton2.ReDraw (BuyCoinBgView.Right - buyButton2.Width - Screen.width * 0.18f, buyButton1.Bottom   + Screen.height * 0.005f);
		buyButton2.Bacground = BuyCoinsBuyButton2;
		buyButton2.Tag = TAG_BUYCOIN2;
		buyButton2.OnClick += new GuiButton.OnClickListener (OnButtonClickHandle);
		
		shopCoinLayout3 = CreateBuyCoinBars (BuyCoinBgView.Left + Screen.width * 0.18f, buyButton2.Bottom  + Screen.height * 0.005f, 1000);
		buyButton3 = new GuiButton (BuyCoinsBuyButton3.width * realScale * 0.7f, BuyCoinsBuyButton3.height * realScale * 0.7f);
		buyButton3.ReDraw (BuyCoinBgView.Right - buyButton3.Width - Screen.width * 0.18f, buyButton2.Bottom  + Screen.height * 0.005f);
		buyButton3.Bacground = BuyCoinsBuyButton3;
		buyButton3.Tag = TAG_BUYCOIN3;
		buyButton3.OnClick += new GuiButton.OnClickListener (OnButtonClickHandle);
		
		
		BuyDiscountView1 = new GuiView (BuyDiscount1.width * realScale * 0.8f, BuyDiscount1.height * realScale * 0.8f);
		BuyDiscountView1.Bacground = BuyDiscount1;
		BuyDiscountView1.ReDraw (buyButton2.Left - BuyDiscountView1.Width, buyButton2.Bottom  - Screen.height * 0.03f);
		BuyDiscountView2 = new GuiView (BuyDiscount2.width * realScale * 0.8f, BuyDiscount2.height * realScale * 0.8f);
		BuyDiscountView2.Bacground = BuyDiscount2;
		BuyDiscountView2.ReDraw (buyButton3.Left - BuyDiscountView2.Width, buyButton3.Bottom  - Screen.height * 0.03f);
		
		
		
	}
	#endregion

	
	void OnGUISkinChoose ()
	{
		if (Screen.width <= 480) {
			GUI.skin = skin480;
		} else {
			GUI.skin = skin;
		}
	}
	
	/// <summary>
	/// Draw order sets stacking within a GUI pass: grid and coin bar first, then the shop, then the
	/// buy dialog on top.
	/// </summary>
	void OnDraw ()
	{
		if (currentChoose == ChooseLevel.SubLevel) {  
			DrawSubLevelButtons ();
			DrawCoinBar ();
		}
		if (isShowingBox == true) {
			DrawShop ();
		}
		if (isBuyCoinsBox == true) {
			DrawBuyCoin ();
		}
	}
	
	void DrawShop ()
	{
		// GUI.depth is saved, set to -2 for the overlay and restored afterwards, so later GUI code
		// keeps its original depth.
		int depth = GUI.depth;
		GUI.depth = -2;
		shopBg.OnDraw ();
		shopBgView.OnDraw ();
		shopTitleView.OnDraw ();
		shopSureButton.OnDraw ();
		chartLayout.OnDraw ();
		shopBombNum50.OnDraw ();
		shopBombNum100.OnDraw ();
		shopBombNum200.OnDraw ();
		shopItemStep.OnDraw ();
		shopItemBomb.OnDraw ();
		shopItemBulldozer.OnDraw ();
		
		shopCoinTotal.OnDraw ();
		freeButton.OnDraw ();
		GUI.depth = depth;
	}

	void DrawBuyCoin ()
	{
		int depth = GUI.depth;
		GUI.depth = -2;
		// Reuses the shop backdrop, so the buy dialog dims the grid the same way.
		shopBg.OnDraw ();
		BuyCoinBgView.OnDraw ();
		BuyCoinTitleView.OnDraw ();
		buyCloseButton.OnDraw ();
		shopCoinLayout1.OnDraw ();
		buyButton1.OnDraw ();
		shopCoinLayout2.OnDraw ();
		buyButton2.OnDraw ();
		shopCoinLayout3.OnDraw ();
		buyButton3.OnDraw ();
		BuyDiscountView1.OnDraw ();
		BuyDiscountView2.OnDraw ();
		GUI.depth = depth;
	}
	
	/// <summary>
	/// Shared click handler for every shop and buy-dialog button, dispatching on the tag string; a
	/// null or blank tag is ignored, and the product tags only play a sound.
	/// </summary>
	public void OnButtonClickHandle (GuiButton v, string tag)
	{
		CoinDbo coinDbo=new CoinDbo();
		int totalCoinNum=coinDbo.CoinNum();
		int price=0;
		if(tag==null||tag.Trim().Equals(string.Empty)){
			return;
		}else if (tag.Equals(TAG_SHOP_SURE)) {
			ButtonSound ();

			// StartGame only starts a coroutine that yields before loading the scene, so the
			// BuyTool calls below still run within this same call.
			StartGame(levelIndex);
			// Buys one of each tool whose chartsArray slot is filled, using the slot button's tag
			// as the CoinDbo key.
			for(int i=0;i<chartsArray.Length;i++){
				if(chartsArray[i]!=null){
					coinDbo.BuyTool(chartsArray[i].Tag,1);
				}
			}
		} else if (tag.Equals(TAG_SHOP_ADD_STEP)) {
			ButtonSound ();
		} else if (tag.Equals(TAG_SHOP_BOMB)) {
			ButtonSound ();
		} else if (tag.Equals(TAG_SHOP_BULLDOZER)) {
			ButtonSound ();
		} else if (tag.Equals(TAG_SHOP_INTEGRAL)) {
			ButtonSound ();
			// Swaps the shop overlay for the buy dialog; isTouch stays false, so swiping remains
			// off.
			isShowingBox = false;
			isBuyCoinsBox = true;
		}else if (tag.Equals(TAG_BUYCLOSE)){
			ButtonSound ();
			isBuyCoinsBox = false;
			// Closing the buy dialog returns to the grid, not to the shop, and re-enables swiping.
			isTouch=true;
		}else if (tag.Equals(TAG_BUYCOIN1)){
			ButtonSound ();
			// Starts the Android payment call for pack 1 and closes the dialog without waiting for
			// a result.
			getIntegral(INTEGRAL1);
			isBuyCoinsBox=false;
		}else if (tag.Equals(TAG_BUYCOIN2)){
			ButtonSound ();
			getIntegral(INTEGRAL2);
			isBuyCoinsBox=false;
		}else if (tag.Equals(TAG_BUYCOIN3)){
			ButtonSound ();
			getIntegral(INTEGRAL3);
			isBuyCoinsBox=false;
		}
	}
	/// <summary>
	/// Creates the coin bars.
	/// </summary>
	/// <returns>The coin bars.</returns>
	/// <param name="l">L.</param>
	/// <param name="t">T.</param>
	/// <param name="total">Total.</param>
	public GuiLinearLayout CreateCoinBars (float l, float t, int total)
	{
		// Lays out a coin icon followed by one digit image per decimal digit of total, starting at
		// (l, t). The total must be non-negative, because a '-' character would make int.Parse
		// throw.
		string totalStr = string.Empty + total;
		
		GuiView coinIcon = new GuiView (coinBarCoin.width * realScale * 0.7f, coinBarCoin.height * realScale * 0.7f);
		coinIcon.Bacground = coinBarCoin;
		// The vertical margin centers the icon within coinBar's height, so coinBar must already
		// exist.
		coinIcon.Margin = new Rect (5 * realScale, (coinBar.Height - coinIcon.Height) / 2, 0, 0);
		
		float numberH = 0.7f * coinIcon.Height;//单位数字高度
		
		// Digit width keeps the digit texture's aspect ratio. With a 40-pixel icon and 30 by 40
		// digit textures, numberH is 28 and numberW is 21, and each view is then built at 85%,
		// giving 17.85 wide by 23.8 high.
		float numberW = 0.7f * (coinIcon.Height * 1.0f / levelIcons [0].height) * levelIcons [0].width;//单位数字宽度
		
		
		char[] charArray = totalStr.ToCharArray ();
		
		float barW = coinIcon.Width + charArray.Length * numberW;
		
		GuiLinearLayout coinLayout = new GuiLinearLayout (l, t);
		coinLayout.addView (coinIcon);
		
		for (int i = 0; i < charArray.Length; i++) {
			GuiView numberView = new GuiView (numberW * 0.85f, numberH * 0.85f);
			// Each character maps to a digit texture by value: for 305 the views use
			// levelIcons[3], [0] and [5].
			numberView.Bacground = levelIcons [int.Parse (string.Empty + charArray [i])];
			numberView.Margin = new Rect (0, (coinIcon.Height - numberView.Height) / 2, 0, 0);
			coinLayout.addView (numberView);
		}
		return coinLayout;
	}

	/// <summary>
	/// Same construction as CreateCoinBars, but with buyIcons digits at half the icon height
	/// instead of 0.7; used for the 100, 500 and 1000 labels in the buy dialog.
	/// </summary>
	public GuiLinearLayout CreateBuyCoinBars (float l, float t, int total)
	{
		string totalStr = string.Empty + total;
		
		GuiView coinIcon = new GuiView (coinBarCoin.width * realScale * 0.7f, coinBarCoin.height * realScale * 0.7f);
		coinIcon.Bacground = coinBarCoin;
		coinIcon.Margin = new Rect (5 * realScale, (coinBar.Height - coinIcon.Height) / 2, 0, 0);
		
		float numberH = 0.5f * coinIcon.Height;//单位数字高度
		
		float numberW = 0.5f * (coinIcon.Height * 1.0f / buyIcons [0].height) * buyIcons [0].width;//单位数字宽度
		
		
		char[] charArray = totalStr.ToCharArray ();
		
		float barW = coinIcon.Width + charArray.Length * numberW;
		
		GuiLinearLayout coinLayout = new GuiLinearLayout (l, t);
		coinLayout.addView (coinIcon);
		
		for (int i = 0; i < charArray.Length; i++) {
			GuiView numberView = new GuiView (numberW * 0.85f, numberH * 0.85f);
			numberView.Bacground = buyIcons [int.Parse (string.Empty + charArray [i])];
			numberView.Margin = new Rect (0, (coinIcon.Height - numberView.Height) / 2, 0, 0);
			coinLayout.addView (numberView);
		}
		return coinLayout;
	}
	/// <summary>
	/// Creates the product view.商店道具点击
	/// </summary>
	/// <returns>The product view.</returns>
	/// <param name="texture">Texture.</param>
	public GuiButton CreateProductView (Texture2D texture)
	{
		// Half-size texture button wired to OnButtonClickHandle; the caller sets its position and
		// Tag.
		GuiButton button = new GuiButton (texture.width * realScale * 0.5f, texture.height * realScale * 0.5f);
		button.Bacground = texture;
		button.OnClick += new GuiButton.OnClickListener (OnButtonClickHandle);
		return button;
	}

	/// <summary>
	/// This overload sizes a square from the cart texture's width and the passed scale, not from
	/// the texture argument's own size.
	/// </summary>
	public GuiButton CreateProductView (Texture2D texture, float realScale)
	{
		GuiButton button = new GuiButton (shopCart.width * realScale * 0.8f, shopCart.width * realScale * 0.8f);
		button.Bacground = texture;
		button.OnClick += new GuiButton.OnClickListener (OnButtonClickHandle);
		return button;
	}
	
	/// <summary>
	/// Creates the price view. 投放点价格
	/// </summary>
	/// <returns>The price view.</returns>
	/// <param name="l">L.</param>
	/// <param name="t">T.</param>
	/// <param name="price">Price.</param>
	public GuiLinearLayout CreatePriceView (float l, float t, int price)
	{
		// Draws the price with leading zeros suppressed. 200 splits into 2, 0, 0 and shows all
		// three; 50 splits into 0, 5, 0 and shows 5 and 0; 5 shows only 5.
		GuiLinearLayout view = new GuiLinearLayout (l, t);
		
		GuiView coinIcon = new GuiView (shopCoin.width * realScale, shopCoin.height * realScale);
		coinIcon.Bacground = shopCoin;
		coinIcon.Margin = new Rect (5 * realScale, 0, 0, 0);
		
		float numberH = 0.7f * coinIcon.Height;//单位数字高度
		
		float numberW = 0.7f * (coinIcon.Height * 1.0f / levelIcons [0].height) * levelIcons [0].width;//单位数字宽度
		
		Rect numberMargin = new Rect (0, (coinIcon.Height - numberH) / 2, 0, 0);
		
		// price % 100 % 10 equals price % 10, the units digit.
		int atomPrice = price % 100 % 10;
		int tenPrice = Mathf.FloorToInt (price / 10) % 10;
		int hundredPrice = Mathf.FloorToInt (price / 100);
		if (hundredPrice > 0) {
			GuiView hundredPriceView = new GuiView (numberW, numberH);
			hundredPriceView.Bacground = levelIcons [hundredPrice];
			hundredPriceView.Margin = numberMargin;
			view.addView (hundredPriceView);
		}
		// The tens digit is kept whenever a hundreds digit exists, so 105 shows as 1, 0, 5.
		if (!(hundredPrice == 0 && tenPrice == 0)) {
			GuiView tenPriceView = new GuiView (numberW, numberH);
			tenPriceView.Bacground = levelIcons [tenPrice];
			tenPriceView.Margin = numberMargin;
			view.addView (tenPriceView);
		}
		
		GuiView atomPriceView = new GuiView (numberW, numberH);
		atomPriceView.Bacground = levelIcons [atomPrice];
		atomPriceView.Margin = numberMargin;
		view.addView (atomPriceView);
		return view;
	}
	
	/// <summary>
	/// Builds the top coin bar: like CreateCoinBars, but with a 0.6 icon scale and 0.8 digit scale,
	/// and centered horizontally, so l is not used.
	/// </summary>
	public GuiLinearLayout CreateCoinBar (float l, float t, int total)
	{
		string totalStr = string.Empty + total;
		//coin栏左侧图标控件
		GuiView coinIcon = new GuiView (coinBarCoin.width * realScale * 0.6f, coinBarCoin.height * realScale * 0.6f);
		coinIcon.Bacground = coinBarCoin;
		coinIcon.Margin = new Rect (5 * realScale, (coinBar.Height - coinIcon.Height) / 2, 0, 0);
		
		float numberH = 0.8f * coinIcon.Height;//单位数字高度
		
		float numberW = 0.8f * (coinIcon.Height * 1.0f / levelIcons [0].height) * levelIcons [0].width;//单位数字宽度
		
		char[] charArray = totalStr.ToCharArray ();
		
		// barW counts each digit at full numberW. A 30-pixel icon and three 16-pixel digits give
		// 78, so on a 480-wide screen the layout starts at x 201.
		float barW = coinIcon.Width + charArray.Length * numberW;
		
		GuiLinearLayout coinLayout = new GuiLinearLayout ((Screen.width - barW) / 2, t);
		coinLayout.addView (coinIcon);
		
		for (int i = 0; i < charArray.Length; i++) {
			
			GuiView numberView = new GuiView (numberW * 0.85f, numberH * 0.85f);
			numberView.Bacground = levelIcons [int.Parse (string.Empty + charArray [i])];
			// Digits are centered within coinBar's height, the same band as the icon.
			numberView.Margin = new Rect (0, (coinBar.Height - numberView.Height) / 2, 0, 0);
			coinLayout.addView (numberView);
		}
		
		return coinLayout;
	}
	
	/// <summary>
	/// Cart slot view at 75% scale, tagged so ShopParamStart can find it again in the layout.
	/// </summary>
	public GuiView CreateChartView (string tag)
	{
		return new GuiView (shopCart.width * realScale * 0.75f, shopCart.height * realScale * 0.75f){
			Bacground = shopCart,
			Tag = tag
		};
	}
	
	//附加金币条的动态绘制
	public void DrawCoinBar ()
	{
		// The bar background is drawn first so the icon and digits land on top of it.
		coinBar.OnDraw ();  
		totalCoinBar.OnDraw ();
	}
	
	/// <summary>
	/// Loads the sub level.
	/// </summary>
	/// <param name="parentLevel">Parent level.</param>
	/// <param name="curLevel">Current level.</param>
	public static void LoadSubLevel (int parentLevel, int curLevel)
	//进入子level
	{  
		// Sublevel_Unlocked is a comma-separated list whose i-th entry is the unlock count for
		// parent level i; an entry replaces the stored value only when it is larger.
		if (PlayerPrefs.GetString ("Sublevel_Unlocked") != string.Empty) {
			//某关卡可访问数目
			string[] subLevelUnlocked = PlayerPrefs.GetString ("Sublevel_Unlocked").Split (new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < subLevelUnlocked.Length; i++) {
				int level = int.Parse (subLevelUnlocked [i]);
				if (level > subLevelsUnlocked [i]) {
					subLevelsUnlocked [i] = level;
				}
			}
		}  
		//获取星级
		string starNumberStr = PlayerPrefs.GetString ("Star_Number");
		// Star_Number holds one star count per sub-level; when present, starNumbers and totalStart
		// are rebuilt from it, otherwise the previous values stay.
		if (starNumberStr != string.Empty) {
			string[] starNumberArr = starNumberStr.Split (new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
			starNumbers.Clear ();
			totalStart = 0;
			for (int i = 0; i < starNumberArr.Length; i++) {
				int number = int.Parse (starNumberArr [i]);
				starNumbers.Add (number);
				totalStart += number;
			}
		} 
		//获取某大关可以进入的格子数
		tmpUnlockedSubLevel.Clear ();
		// Unlocked cells are the first n indexes: a count of 3 unlocks 0, 1 and 2.
		for (int i = 0; i < subLevelsUnlocked[parentLevel]; i++) {
			tmpUnlockedSubLevel.Add (i);
		}
		//声明为subchoose
		currentChoose = ChooseLevel.SubLevel;
		
		//最大关卡数
		numberSubLevelItems = maxSubLevels [parentLevel];
		// The integer division happens before CeilToInt: 80 items at 20 per page gives 4 pages.
		numberSubLevelPages = Mathf.CeilToInt (numberSubLevelItems / (numberItemPerRow * numberRowPerPage));
		// Four buttons, each with a 15% gap, plus 0.2 of a button fill the width: 480 / 4.8 gives
		// 100-pixel buttons.
		subLevelButtonWidth = Screen.width / (numberItemPerRow * 1.15f + 0.2f);
		
		
		// The height left after five rows is split over 15 gaps: an 800-high screen with 100-pixel
		// buttons gives dY 20.
		dY = (Screen.height - numberRowPerPage * subLevelButtonWidth) / (numberRowPerPage + 10);
		
		// The width left after four buttons is split over 6.5 gaps: 480 - 400 = 80, so dX is about
		// 12.3.
		dX = (Screen.width - numberItemPerRow * subLevelButtonWidth) / (numberItemPerRow + 2.5f);
		
		// Left inset of page 0 (25 for 100-pixel buttons), also used as the back button's left
		// edge and the star total's right margin.
		startSubLevelLeft = subLevelButtonWidth * 0.25f;
		
		currentSubLevelLeft = startSubLevelLeft;
		
		nextSubLevelLeft = currentSubLevelLeft;
		
		currentSubLevelPage = 0;
		
		// Page holding curLevel at 20 levels per page: curLevel 45 gives page 2, which ScrollPage
		// adds to the page just reset to 0.
		int mv = Mathf.CeilToInt (curLevel / (numberItemPerRow * numberRowPerPage));
		
		Debug.Log ("MoveTo:" + mv);

		
		ScrollPage (mv);
	}
	 
	//模拟控制关卡界面的触摸事件
	private float touchBeginX;
	private float touchEndX;
	/// <summary>
	/// Turns a swipe or arrow key into a page step, then always calls ScrollPage, which also
	/// advances a running lerp. On Android and iOS it compares the first touch's x at Began and at
	/// Ended. Moving left by more than 30 pixels (300 to 200) gives +1, the next page; moving right
	/// gives -1; shorter moves give 0. On other platforms the right and left arrow keys give +1 and
	/// -1.
	/// </summary>
	private void InputHandleInSubLevels ()
	{
		int direct = 0;//手指滑动键值
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			//处于IOS和Android平台下
			if (Input.touchCount > 0) {
				//第一次触摸时的位置
				if (Input.touches [0].phase == TouchPhase.Began) {
					touchBeginX = Input.touches [0].position.x;
				}
				
				//手指沿屏幕滑化后抬起手指时的位置
				if (Input.touches [0].phase == TouchPhase.Ended) {
					touchEndX = Input.touches [0].position.x;
					if (touchBeginX - touchEndX > 30) {
						direct = 1;
					} else if (touchEndX - touchBeginX > 30) {
						direct = -1;
					}
				}
			}
		} else {
			//处于windows下的游戏编辑平台记性关卡翻页测试
			if (Input.GetKeyDown (KeyCode.RightArrow)) {
				direct = 1;  
			}
			if (Input.GetKeyDown (KeyCode.LeftArrow)) {
				direct = -1; 
			} 
		}
		ScrollPage (direct);
	}
	
	/// <summary>
	/// A non-zero direct sets a new target through MoveSubLevelButtons. Every call then eases
	/// currentSubLevelLeft toward nextSubLevelLeft by 3·deltaTime of the gap and ends the move
	/// within 0.5 pixels. At 60 fps each frame covers about 5% of the remaining distance.
	/// </summary>
	public static void ScrollPage (int direct)
	{	
		if (direct != 0) {  
			nextSubLevelLeft = MoveSubLevelButtons (direct);
			direct = 0;
		}
		if (isMovingSubLevel == true) { 
			currentSubLevelLeft = Mathf.Lerp (currentSubLevelLeft, nextSubLevelLeft, 3 * Time.deltaTime);//过渡距离
			if (Mathf.Abs (nextSubLevelLeft - currentSubLevelLeft) <= 0.5f) {  
				isMovingSubLevel = false;
			}  
		} 
	}
	
	public static float currentSubLevelLeft;
	
	public static float startSubLevelLeft;
	
	public static int numberSubLevelPages;
	
	public static int currentSubLevelPage;
	
	public static bool isMovingSubLevel = false;
	
	//设置每次页面移动距离
	public static float nextSubLevelLeft;
	
	/// <summary>
	/// Steps the page by direct, clamps it to 0 through pages-1, and returns the target left edge
	/// of page 0: the start inset minus one screen width per page, e.g. 25 - 2·480 = -935 for page
	/// 2.
	/// </summary>
	public static float MoveSubLevelButtons (int direct)
	{ 
		isMovingSubLevel = true;
		
		currentSubLevelPage = currentSubLevelPage + direct;
		
		
		if (currentSubLevelPage < 0) {
			currentSubLevelPage = 0;
		}
		
		if (currentSubLevelPage > numberSubLevelPages - 1) {
			currentSubLevelPage = numberSubLevelPages - 1;
		}
		
		return startSubLevelLeft - currentSubLevelPage * Screen.width;//移动距离->翻页过渡所需要移动的距离
	}
	
	/// <summary>
	/// Linear search comparing each element with t.Equals; returns true on the first match and
	/// false for an empty array.
	/// </summary>
	private bool Contanst<T> (T[] ts, T t)
	{
		foreach (T tsi in ts) {
			if (t.Equals (tsi)) {
				return true;
			}
		}
		return false;
	}  
	
	//一级界面各关卡子界面按钮绘制
	public static float subLevelButtonWidth;

	public static float dY;

	public static float dX;

	/// <summary>
	/// Immediate-mode drawing and click handling for the grid, page markers, back button and star
	/// total, run on every GUI event. Pages are laid one screen width apart starting at
	/// currentSubLevelLeft. Only pages from one screen to the left to two screens to the right are
	/// drawn cell by cell, and within those only cells overlapping the screen.
	/// </summary>
	private void DrawSubLevelButtons ()
	{    
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), backgrounds [0], ScaleMode.StretchToFill);//共享背景
		float iconW = 20;
		float iconH = 20;
		Texture2D iconT = null; 
		//页标绘制
		float pageLeft = Screen.width / 2 - numberSubLevelPages / 2 * iconW * 1.5f;
		int curLevel = 0;
		int lastPlay = 0;
		for (int pageIndex = 0; pageIndex < numberSubLevelPages; pageIndex++) { 
			//track the scroll pager
			float curPageLeft = currentSubLevelLeft + pageIndex * Screen.width;
			if (curPageLeft > -Screen.width && curPageLeft < Screen.width * 2) {
				for (int i = 0; i < numberRowPerPage; i++) {
					
					for (int j = 0; j < numberItemPerRow; j++) { 
						//元素索引
						int curIndex = pageIndex * (numberItemPerRow * numberRowPerPage) + i * numberItemPerRow + j;
						
						if (curIndex < numberSubLevelItems) {
							//每个关卡对应的对象
							Texture2D bcgT = sublevelIcons [0];
							//初始化是否为locked关卡图标
							bool isLocked = false; 
							
							//设置每个按钮的样式
							if (tmpUnlockedSubLevel.Contains (curIndex)) {
								isLocked = false;//开启关卡Map按钮
								bcgT = sublevelIcons [1];
							}
							Rect btnRect;
							//设置关卡Map中每个格子的大小与位置
							btnRect = new Rect ();
							btnRect.width = subLevelButtonWidth;//subLevelButtonWidth
							btnRect.height = btnRect.width;
							// Rows start below a 6% top band and sit one dY plus one button height
							// apart.
							btnRect.y = Screen.height*0.06f+(dY + btnRect.height) * i + dY;
							
							btnRect.x = curPageLeft + (dX + btnRect.width) * j;
							 
							if (btnRect.x > -btnRect.width && btnRect.x < Screen.width) { 
								//关卡按钮绘制
								if (!isShowingBox && !isBuyCoinsBox&&GUI.Button (btnRect, string.Empty, "trans_button") && !isLocked) {
									touchTime = Time.time;
									// Grows the cell by 20% and shifts it back by 10% on each
									// axis, so the pressed image stays centered for this frame.
									float dw = btnRect.width * 0.1f;//放大后与原图片的偏移
									float dh = btnRect.height * 0.1f; 
									
									btnRect.width = btnRect.width * 1.2f;
									btnRect.height = btnRect.height * 1.2f;
									
									btnRect.x = btnRect.x - dw;
									btnRect.y = btnRect.y - dh;
									GUI.DrawTexture (btnRect, bcgT);
									
									if (!isLocked) {
										GUI.Label (btnRect, (curIndex + 1).ToString (), "label_number");
									}
									// Records the chosen level, stops swiping and opens the shop;
									// the game starts only from the shop's confirm button.
									levelIndex = curIndex;
									isTouch = false;//关闭滑动
									isShowingBox = true;
									
									ButtonSound ();
								} else {
									//保持绘制对应的背景图
									GUI.DrawTexture (btnRect, bcgT);
								}
								// Level numbers are drawn from levelIcons digits only for cells
								// below clickedLevel's unlock count; the x shift per digit count
								// keeps the number near the same spot.
								if (curIndex < subLevelsUnlocked [clickedLevel]) {
									Rect outIconRect;
									//设置关卡Map中每个格子的大小与位置
									outIconRect = new Rect ();
									outIconRect.width = btnRect.width / 3;//subLevelButtonWidth
									outIconRect.height = btnRect.width / 2.3f;
									outIconRect.x = btnRect.x - Screen.width*0.04f;
									outIconRect.y = btnRect.y + btnRect.height - btnRect.width / 1.28f;
									curLevel = curIndex + 1;
									// For level 32, atomStart is 2, tenStart 3 and hundedStart 0,
									// and the two-digit case draws 3 then 2.
									int atomStart = curLevel % 100 % 10;
									int tenStart = Mathf.FloorToInt (curLevel / 10) % 10;
									int hundedStart = Mathf.FloorToInt (curLevel / 100);

									switch (curLevel.ToString().Length) {
										case 1:
										iconT = levelIcons [atomStart];
										outIconRect.x += outIconRect.width * 1.5f;
										GUI.DrawTexture (outIconRect, iconT);
										break;
										case 2:
										iconT = levelIcons [tenStart];
										outIconRect.x += outIconRect.width * 1f;
										GUI.DrawTexture (outIconRect, iconT); 
	
										iconT = levelIcons [atomStart];
										outIconRect.x += outIconRect.width * 1.0f;
										GUI.DrawTexture (outIconRect, iconT);
										break;
										case 3:
										iconT = levelIcons [hundedStart];
										outIconRect.x += outIconRect.width * 0.8f;
										GUI.DrawTexture (outIconRect, iconT); 
										
										iconT = levelIcons [tenStart];
										outIconRect.x += outIconRect.width * 0.8f;
										GUI.DrawTexture (outIconRect, iconT); 
										
										iconT = levelIcons [atomStart];
										outIconRect.x += outIconRect.width * 0.8f;
										GUI.DrawTexture (outIconRect, iconT);
										break;
									}
									
								}
								// 绘制星级
								if (curIndex < starNumbers.Count) {
									Rect starRect;
									starRect = new Rect ();
									starRect.width = btnRect.width / 2.5f;
									starRect.height = starRect.width; 
									starRect.x = btnRect.x- btnRect.width/2.9f;
									starRect.y = btnRect.y + btnRect.height-starRect.width/3.5f;
									// For a cell with stars earned, three stars step right and are
									// alternately raised and lowered. Star k is filled when k is
									// below the count, so a count of 2 gives filled, filled,
									// empty.
									if (starNumbers [curIndex] > 0) {
										for (int k = 0; k < 3; k++) {
											starRect.x += starRect.width-btnRect.width/12;
											if(k%2==0){
												starRect.y-=btnRect.width/10;
											}else{
												starRect.y+=btnRect.width/10;
											}
											Texture2D starIconT = k < starNumbers [curIndex] ? starIcons [0] : starIcons [1];
											GUI.DrawTexture (starRect, starIconT);
										}
									}
								}
							}
						}
					} 
				}
			}
			Rect pageRect;
			pageRect = new Rect ();
			// Page markers sit below the fifth row, 9% of screen width apart starting 28% in; the
			// current page uses pageIcons[1].
			pageRect.y = Screen.height*0.04f+(dY + subLevelButtonWidth) * 5 + dY;
			
			pageRect.x = Screen.width * 0.28f + Screen.width * 0.09f * pageIndex;//起始绘制位置
			pageRect.width = Screen.width * 0.09f;
			pageRect.height = Screen.height * 0.02f;
			Texture pageT = pageIcons [0];
			//设置当前页面的页码图标
			if (pageIndex == currentSubLevelPage) {
				pageT = pageIcons [1];
			}
			GUI.DrawTexture (pageRect, pageT); 
			
		} 
		//绘制返回按钮
		Rect backRect;
		backRect = new Rect ();
		backRect.width = Screen.width * 0.15f;
		backRect.height = backRect.width;
		backRect.x = startSubLevelLeft;
		backRect.y = Screen.height*0.04f+(dY + subLevelButtonWidth) * 5 + dY + Screen.height*0.03f;
		
		GUI.DrawTexture (backRect, BackButton); 
		
		// RepeatButton reports true on every frame while held; isBackGame lets only the first of
		// those frames start GotoMain.
		if (GUI.RepeatButton (backRect, string.Empty, "back_button") && !isBackGame) {
			//按键的类型调整
			float dw = backRect.width * 0.1f;//放大后与原图片的偏移
			float dh = backRect.height * 0.1f; 
			backRect.width = backRect.width * 1.2f;
			backRect.height = backRect.height * 1.2f;
			backRect.x = backRect.x - dw;
			backRect.y = backRect.y - dh;
			GUI.DrawTexture (backRect, BackButton);

			ButtonSound ();
			isBackGame = true;
			StartCoroutine(GotoMain());
		}
		
		//绘制star图标
		Rect totalStarRect;
		totalStarRect = new Rect ();
		totalStarRect.width = Screen.width * 0.175f;
		totalStarRect.height = Screen.width * 0.165f;
		totalStarRect.y = Screen.height*0.045f+(dY + subLevelButtonWidth) * 5 + dY + Screen.height*0.03f;
		// The first y is overwritten: the star icon is bottom-aligned with the back button.
		totalStarRect.y=backRect.y+backRect.height-totalStarRect.height-Screen.height*0.006f;
		
		int totalStars = totalStart;
		
		int atomStarStart = totalStars % 100 % 10;
		int tenStarStart = Mathf.FloorToInt (totalStars / 10) % 10;
		int hundedStarStart = Mathf.FloorToInt (totalStars / 100);
		
		Rect labelRect;
		labelRect = new Rect (); 
		labelRect.width = Screen.width * 0.07f;
		labelRect.height = Screen.height * 0.055f;
		// Right-aligns the group: the star icon plus (digit count + 4) label widths end
		// startSubLevelLeft from the right edge. With 45 stars that is 6 labels.
		totalStarRect.x = Screen.width - (startSubLevelLeft + (totalStars.ToString().Length + 4) * labelRect.width + totalStarRect.width);
		labelRect.x = totalStarRect.x + totalStarRect.width;
		labelRect.y = Screen.height*0.06f+(dY + subLevelButtonWidth) * 5 + dY + Screen.height*0.05f
			+(Screen.width * 0.11f-Screen.height*0.05f)/2;
		labelRect.y = totalStarRect.y+(totalStarRect.height-labelRect.height)/2;
		GUI.DrawTexture (totalStarRect, BigStar);
		
		// Draws the total's digits, then a fixed four-glyph suffix from levelIcons (its last
		// entry, then 3, 0, 0), one label width apart.
		switch(totalStars.ToString().Length){
			case 1: iconT = levelIcons [atomStarStart];
			GUI.DrawTexture (labelRect, iconT); 
			iconT = levelIcons [levelIcons.Length - 1];
			labelRect.x += labelRect.width;
			GUI.DrawTexture (labelRect, iconT);
			iconT = levelIcons [3];
			labelRect.x += labelRect.width;
			GUI.DrawTexture (labelRect, iconT);
			iconT = levelIcons [0];
			labelRect.x += labelRect.width;
			GUI.DrawTexture (labelRect, iconT);
			iconT = levelIcons [0];
			labelRect.x += labelRect.width;
			GUI.DrawTexture (labelRect, iconT);
			break;	
			case 2:
			iconT = levelIcons [tenStarStart];
			GUI.DrawTexture (labelRect, iconT); 

			iconT = levelIcons [atomStarStart];
			labelRect.x += labelRect.width;
			GUI.DrawTexture (labelRect, iconT);

			iconT = levelIcons [levelIcons.Length - 1];
			labelRect.x += labelRect.width;
			GUI.DrawTexture (labelRect, iconT); 
			
			iconT = levelIcons [3];
			labelRect.x += labelRect.width;
			GUI.DrawTexture (labelRect, iconT);
			
			iconT = levelIcons [0];
			labelRect.x += labelRect.width;
			GUI.DrawTexture (labelRect, iconT);
			
			iconT = levelIcons [0];
			labelRect.x += labelRect.width;
			GUI.DrawTexture (labelRect, iconT);
			break;
			case 3:
			iconT = levelIcons [hundedStarStart];
			GUI.DrawTexture (labelRect, iconT); 
			
			iconT = levelIcons [tenStarStart];
			labelRect.x += labelRect.width;
			GUI.DrawTexture (labelRect, iconT);
			
			iconT = levelIcons [atomStarStart];
			labelRect.x += labelRect.width;
			GUI.DrawTexture (labelRect, iconT);
			
			iconT = levelIcons [levelIcons.Length - 1];
			labelRect.x += labelRect.width;
			GUI.DrawTexture (labelRect, iconT); 
			
			iconT = levelIcons [3];
			labelRect.x += labelRect.width;
			GUI.DrawTexture (labelRect, iconT);
			
			iconT = levelIcons [0];
			labelRect.x += labelRect.width;
			GUI.DrawTexture (labelRect, iconT);
			
			iconT = levelIcons [0];
			labelRect.x += labelRect.width;
			GUI.DrawTexture (labelRect, iconT);
			break;
		}
		

	}
	
	/// <summary>
	/// Plays the click at the current mute setting, re-reading isMuted on every call; once
	/// StartGame has fired it plays nothing.
	/// </summary>
	public void ButtonSound ()
	{ 
		if(isNewGameStart == false)
		{
			if (PlayerPrefs.GetInt ("isMuted")==0) {
				volume = 1.0f;
			} else {
				volume = 0.0f; 
			}
			
			NGUITools.PlaySound (audioClipButton, volume, 1.0f);
		}
	}
	public AudioClip audioClipButton;
	/// <summary>
	/// sublevelIcons[0] is the default cell and [1] the unlocked cell; pageIcons[0] marks other
	/// pages and [1] the current page.
	/// </summary>
	public Texture2D[] sublevelIcons;
	public Texture2D[] pageIcons;
	public Texture2D BackButton;
	public Texture2D BigStar;

	#region Get Free Integral from other advertising page

	/// <summary>
	/// Starts GotoPlayGame at most once; isNewGameStart is not cleared in this class, so later
	/// calls are ignored.
	/// </summary>
	public void StartGame (int index)
	{
		if (isNewGameStart == false) {
			isNewGameStart = true;
			StartCoroutine (GotoPlayGame (index));
		}
	}
	
	/// <summary>
	/// After 0.3 s, hands the parent level and sub-level index to LoadingController's static fields
	/// and loads the Loading scene with the game scene as its target.
	/// </summary>
	public IEnumerator GotoPlayGame (int index)
	{
		yield return new WaitForSeconds (0.3f);

		LoadingController.paramInt = clickedLevel;
		LoadingController.gameStatus.currentLevel = index;

		LoadingController.targetSceneName = "EasyClixClassic";

		Application.LoadLevel ("Loading");
	}
	
	/// <summary>
	/// Same 0.3 s delay, then goes to LevelMain through the Loading scene.
	/// </summary>
	public IEnumerator GotoMain ()
	{
		yield return new WaitForSeconds (0.3f);
		
		LoadingController.targetSceneName = "LevelMain";
		
		Application.LoadLevel ("Loading");
	}

	/// <summary>
	/// Calls the method named by name, with an empty string argument, on the current Android
	/// activity through UnityPlayer; this only works in the Android player.
	/// </summary>
	public void getIntegral (string name)
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");

		//调用支付方式 name为支付代码
		jo.Call (name, string.Empty);
	}
	
	/// <summary>
	/// Adds integral, parsed as an int, to the stored coin total, rebuilds the shop views so the
	/// coin displays show the new total, and reopens the shop. A non-numeric string makes int.Parse
	/// throw before anything is saved.
	/// </summary>
	public void GetIntegral (string integral)
	{
		PlayerPrefs.SetInt (CoinDbo.KEY_TOTAL_COIN, PlayerPrefs.GetInt (CoinDbo.KEY_TOTAL_COIN, 0) + int.Parse (integral));
		ShopParamStart();
		isShowingBox = true;
	}
	#endregion 
}
