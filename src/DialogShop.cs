/*
 * Pre-level shop for three boost items, each bought or refunded by toggling. MsgGotoShop turns the
 * level button's name into a zero-based level, unlocks items by level and rebuys items the player
 * selected last time; selections persist in PlayerPrefs as 1 or 0. MsgGotoPlayGame then turns each
 * bought item into one temporary tool in CoinDbo and loads the game scene. Coins are deducted at
 * purchase and returned on deselect, and too few coins opens the native payment screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogShop : MonoBehaviour {
	public UISlicedSprite LockItem1,LockItem2,LockItem3;
	public GameObject buyBombItem1,buyBombItem2,buyBombItem3;
	private int currentLevel = 1 ;
	/// <summary>
	/// Item n is unlocked once the level index exceeds ItemLimit n; -1 makes item 1 available at
	/// every level.
	/// </summary>
	private int ItemLimit1 = -1 ,ItemLimit2 = 6, ItemLimit3 = 16;
	private int Price1 =100, Price2 = 100, Price3 = 200;
	private bool buybomb1,buybomb2,buybomb3;
	public UILabel TotalCoin,TotalCoinBar;
	public int clickedLevel;
	public GameObject panelBuyBomb;
	/// <summary>
	/// Set to 1 when the matching item is bought during this visit and read by MsgGotoPlayGame to
	/// grant the temporary tools.
	/// </summary>
	private int tempStepCount,tempBombCount,tempTCount;
	private string price1 = "false";
	private string price2 = "false";
	private string price3 = "false";
	private int ItemSelectedState = 1;
	private int ItemNonselectState = 0;
	private string ItemSelectState1 = "item_state_1";
	private string ItemSelectState2 = "item_state_2";
	private string ItemSelectState3 = "item_state_3";
	public UIFilledSprite _shopdark;
	private float _colourinit;

	private CoinDbo dbo = new CoinDbo();

	void Awake () {
}

	void Start () {
		price1 = PlayerPrefs.GetString("price1","false");
		price2 = PlayerPrefs.GetString("price2","false");
		price3 = PlayerPrefs.GetString("price3","false");
		buyBombItem1.SetActive(false);
		buyBombItem2.SetActive(false);
		buyBombItem3.SetActive(false);
		buybomb1 = false;
		buybomb2 = false;
		buybomb3 = false;
	}
	
	// Update is called once per frame
	void Update () {

		var shopPanel = GameObject.Find("panel_shop");

		if (shopPanel != null){

			// Alpha rises 0.01 per frame while panel_shop exists and holds at 0.75 after about 75
			// frames.
			_colourinit += 0.01f;
			if(_colourinit > 0.75f)
			{
				_colourinit = 0.75f;
			}

			_shopdark.color = new Vector4(0,0,0,_colourinit);
		}
		// Refreshes the coin label each frame so purchases, refunds and external top-ups show at
		// once.
		TotalCoin.text = ""+dbo.CoinNum();
	}
	public void SelectItem1()
	{
		print ("buybomb1=" + buybomb1);



		// A first click buys when the balance covers the price, e.g. 120 coins leaves 20; a second
		// click refunds the 100 and clears the saved selection.
		if (!buybomb1) {
			if (dbo.CoinNum () - this.Price1 >= 0) {
				buyBombItem1.SetActive (true);
				buybomb1 = true;
				dbo.ConsumeCoin (Price1);
				tempStepCount = 1;
				SetItemState (ItemSelectState1, true);
			}else{
				BuyCoin();
			}

		} else if (buybomb1) {
			dbo.AddCoin(Price1);
			tempStepCount = 0;
			buyBombItem1.SetActive(false);
			buybomb1 = false;
			SetItemState (ItemSelectState1, false);
			
		}

	}
	public void SelectItem2()
	{

		if (!buybomb2) {
			if(dbo.CoinNum() - Price2 >= 0)
			{
				buyBombItem2.SetActive(true);
				buybomb2 = true;
				dbo.ConsumeCoin(Price2);
				tempBombCount = 1;
				SetItemState(ItemSelectState2,true);
			}else{
				BuyCoin();
			}

		}else if (buybomb2) {
			dbo.AddCoin(Price2);
			tempBombCount = 0;
			buyBombItem2.SetActive(false);
			buybomb2 = false;
			SetItemState(ItemSelectState2,false);
			
		}
	}
	public void SelectItem3()
	{
		if (!buybomb3) {
			if (dbo.CoinNum () - Price3 >= 0) {
				buyBombItem3.SetActive (true);
				buybomb3 = true;
				dbo.ConsumeCoin (Price3);
				tempTCount = 1;
				SetItemState (ItemSelectState3, true);
			} else {
				BuyCoin();
			}

		} else if (buybomb3) {
			dbo.AddCoin(Price3);
			tempTCount = 0;
			buyBombItem3.SetActive (false);
			buybomb3 = false;
			SetItemState (ItemSelectState3, false);

		}
	}
	private GameObject goBtn = null;
	public void MsgGotoShop(GameObject btn)
	{
		this.goBtn = btn;
		// A button named level_btn_8 yields "8", so currentLevel becomes 7; a button named
		// level_btn_no stops here without changing state.
		string strLevel = this.goBtn.name.Replace ("level_btn_", "");
		Debug.Log ("btn:"+btn.name+",Level:" + strLevel);
		
		if (strLevel.Equals ("no")) {
			return;
		}
		currentLevel = NgConvert.ToInt (strLevel, 0)-1;
		InitItemState(currentLevel);
	}
	/// <summary>
	/// Waits one frame, then converts each item bought this visit into one temporary tool before
	/// trying to start the level.
	/// </summary>
	public IEnumerator MsgGotoPlayGame(){ 
		yield return new WaitForSeconds(0f);
		

		if(tempStepCount > 0)
		{
			dbo.AddTool(CoinDbo.KEY_TEMP_TOOL_STEP, 1);
		}
		if(tempBombCount > 0)
		{
			dbo.AddTool(CoinDbo.KEY_TEMP_TOOL_BOMB, 1);
		}
		if(tempTCount > 0)
		{
			dbo.AddTool(CoinDbo.KEY_TEMP_TOOL_T, 1);
		}

		gotoplayGame();
	}
	/// <summary>
	/// Grants a one-time permanent tool at zero-based levels 7, 11, 13 and 15; each PlayerPrefs
	/// flag defaults to 1 and is set to 0 after the grant, so it does not repeat.
	/// </summary>
	public void StageProperty()
	{
		if( currentLevel == 7 && PlayerPrefs.GetInt("bomb_tool",1) ==1)
		{
			dbo.AddTool(CoinDbo.KEY_TOOL_BOMB, 1);
			PlayerPrefs.SetInt("bomb_tool", 0);
		}
		if( currentLevel == 11 && PlayerPrefs.GetInt("cross_tool",1) ==1)
		{
			dbo.AddTool(CoinDbo.KEY_TOOL_THUNDER, 1);
			PlayerPrefs.SetInt("cross_tool", 0);
		}	
		if( currentLevel == 13 && PlayerPrefs.GetInt("color_tool",1) ==1)
		{
			dbo.AddTool(CoinDbo.KEY_TOOL_BALLOON, 1);
			PlayerPrefs.SetInt("color_tool", 0);
		}	
		if( currentLevel == 15 && PlayerPrefs.GetInt("push_tool",1) ==1)
		{
			dbo.AddTool(CoinDbo.KEY_TOOL_BULLDOZER, 1);
			PlayerPrefs.SetInt("push_tool", 0);
		}
	}
	public void gotoplayGame()
	{
		UISprite _levelStatus = this.goBtn.transform.Find("image_level_bg").GetComponent<UISprite>();
		// Only these four background sprites start the level; any other sprite leaves the player
		// in the shop.
		if(_levelStatus.spriteName =="points_box" || 
		   _levelStatus.spriteName =="points_box_blue" ||
		   _levelStatus.spriteName =="points_box_green" ||
		   _levelStatus.spriteName =="points_box_red" ){
			StartCoroutine(GotoPlayGame(currentLevel));
		}

	}
	public IEnumerator GotoPlayGame(int index) { 
		yield return new WaitForSeconds(0f);
		
		// paramInt receives the public clickedLevel field, while gameStatus.currentLevel gets the
		// zero-based index from MsgGotoShop.
		LoadingController.paramInt = this.clickedLevel;
		LoadingController.gameStatus.currentLevel = index;
		
		LoadingController.targetSceneName ="EasyClixClassic";
		Application.LoadLevel("EasyClixClassic");
	}
	public void InitItemState(int index)
	{
		Debug.Log ("Index:"+index);
		// Unlocks item 1 by sprite for any index of 0 or more; the later checks use currentLevel,
		// which equals index when called from MsgGotoShop.
		if (index > ItemLimit1) {
			LockItem1.spriteName="bun_empty";
		}
		
		
		// Rebuys automatically only if the item is unlocked, not already bought this visit, saved
		// as selected last time and affordable; otherwise it stays off and no payment screen
		// opens.
		if((index >ItemLimit1) && !buybomb1 && GetItemState(ItemSelectState1) && LockItem1.spriteName.Equals("bun_empty")  && dbo.CoinNum()-Price1>=0)
		{
			buyBombItem1.SetActive(true);
			buybomb1 = true;
			LockItem1.transform.localScale = new Vector3(42.00871f, 41.47695f, 1F);
			dbo.ConsumeCoin(Price1);
			tempStepCount = 1;
			SetItemState(ItemSelectState1,true);
		}

		// Item 2 unlocks from zero-based level 7 (button level_btn_8); item 3 below needs level 17
		// (button level_btn_18).
		if (currentLevel > ItemLimit2) {
			LockItem2.spriteName="bun_empty";
		}
		
		
		if(currentLevel >ItemLimit2 && !buybomb2 && GetItemState(ItemSelectState2) && LockItem2.spriteName.Equals("bun_empty") && dbo.CoinNum()-Price2>=0)  
		{
			buyBombItem2.SetActive(true);
			buybomb2 = true;
			LockItem2.transform.localScale = new Vector3(42.00871f, 41.47695f, 1F);
			dbo.ConsumeCoin(Price2);
			tempBombCount = 1;
			SetItemState(ItemSelectState2,true);
		}

		if (currentLevel> ItemLimit3) {
			LockItem3.spriteName="bun_empty";
		}
		
		
		if(currentLevel >ItemLimit3 && !buybomb3 && GetItemState(ItemSelectState3) && LockItem3.spriteName.Equals("bun_empty") && dbo.CoinNum()-Price3>=0)  
		{
			buyBombItem3.SetActive(true);
			buybomb3 = true;
			LockItem3.transform.localScale = new Vector3(42.00871f, 41.47695f, 1F);
			dbo.ConsumeCoin(Price3);
			tempTCount = 1;
			SetItemState(ItemSelectState3,true);
		}
	}
	public void SetItemState(string itemName, bool isSelected)
	{
		if (isSelected) {
			PlayerPrefs.SetInt (itemName, ItemSelectedState);
		} else {
			PlayerPrefs.SetInt (itemName, ItemNonselectState);
		}
	}
	public bool GetItemState(string itemName)
	{
		// A key never written reads as 0, so items start unselected; any nonzero value counts as
		// selected.
		int state = PlayerPrefs.GetInt (itemName,0);
		if (state == ItemNonselectState) {
			return false;
		} else {
			return true;
		}
	}
	
	public void getIntegral(string name)
	{
		// Opens the offer wall by calling showIntegralWall on the current Android activity through
		// UnityPlayer.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("showIntegralWall",new object[]{""});
	}
	public void GetIntegral(string integral)
	{
	}

	public void BuyCoin()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// Asks the current Android activity to show its payment screen, passing panel_shop as the
		// argument.
		jo.Call("showDodingPay",new object[]{"panel_shop"});
	}

	public void GetCoin(string integral)
	{
		// Receives a coin amount as text; int.Parse throws FormatException or OverflowException on
		// bad input, and nothing here catches it.
		dbo.AddCoin(int.Parse(integral));
	}
}
