/*
 * Shows and completes the purchase of one of four tools, chosen by which button opened the dialog.
 * OnBuyItemOpen remembers the calling GameObject and sets the price and sprite from its name.
 * BuyItem later dispatches on that same name to a ShopItemAdd method. That method buys one unit
 * through CoinDbo when the stored coins cover the price, and otherwise asks the Android activity
 * to show a payment screen. The coin label is rewritten from storage every frame.
 */
using UnityEngine;

public class BuyItemDialog : MonoBehaviour {
	public UILabel TotalCoin;
	public UILabel Price;
	public UISlicedSprite Item;
	/// <summary>
	/// Button that opened the dialog. Its name (Button_Add1 to Button_Add4) selects the tool in
	/// both OnBuyItemOpen and BuyItem, so a name outside these four makes BuyItem do nothing.
	/// </summary>
	private GameObject caller;
	private int currentLevel;
	private CoinDbo dbo = new CoinDbo ();
	private string ItemName1 = "bomb_move";
	// Use this for initialization
	void Start () {
		currentLevel = LoadingController.gameStatus.currentLevel + 1;
	}
	
	// Update is called once per frame
	void Update () {
		TotalCoin.text = string.Empty + dbo.CoinNum ();
	}
	
	public void OnBuyItemOpen(GameObject go)
	{
		Debug.Log (go.name);
		caller = go;
		if (caller != null) {
		if(caller.name.Equals("Button_Add1")){
			Price.text = string.Empty + CoinDbo.PRICE_TOOL_BOMB;
			Item.spriteName="bomb_move";
		}
		if(caller.name.Equals("Button_Add2")){
			Price.text = string.Empty +CoinDbo.PRICE_TOOL_THUNDER;
			Item.spriteName="cross_move";
		}
		if(caller.name.Equals("Button_Add3")){
			Price.text = string.Empty +CoinDbo.PRICE_TOOL_BALLOON;
			Item.spriteName="colour_green";
		}
		
		if(caller.name.Equals("Button_Add4")){
			Price.text = string.Empty + CoinDbo.PRICE_TOOL_BULLDOZER;
			Item.spriteName="push_move";
		}
		  
		}
	}
	
	public void BuyItem()
	{
		
		if(caller!=null && caller.name.Equals("Button_Add1")){
			ShopItemAdd1();
		}
		
		if(caller!=null && caller.name.Equals("Button_Add2")){
			ShopItemAdd2();
		}
		
		if(caller!=null && caller.name.Equals("Button_Add3")){
			ShopItemAdd3();
		}
		
		if(caller!=null && caller.name.Equals("Button_Add4")){
			ShopItemAdd4();
		}
	}
	
	public void ShopItemAdd1(){
				// Example: with 40 coins and a bomb price of 50 the check fails and the payment
				// screen opens instead. BuyTool itself checks the balance again and deducts the
				// price.
				if (dbo.CoinNum () >= CoinDbo.PRICE_TOOL_BOMB) {
					dbo.BuyTool (CoinDbo.KEY_TOOL_BOMB, 1);
				} else {
					BuyCoin ();
				}
	}
	
	public void ShopItemAdd2(){
				if (dbo.CoinNum () >= CoinDbo.PRICE_TOOL_THUNDER) {
					dbo.BuyTool (CoinDbo.KEY_TOOL_THUNDER, 1);
				} else {
					BuyCoin ();
				}
	}
	
	public void ShopItemAdd3(){
				if (dbo.CoinNum () >= CoinDbo.PRICE_TOOL_BALLOON) {
					dbo.BuyTool (CoinDbo.KEY_TOOL_BALLOON , 1);
				} else {
					BuyCoin ();
				}
	}
	
	public void ShopItemAdd4(){
				if (dbo.CoinNum () >= CoinDbo.PRICE_TOOL_BULLDOZER) {
					dbo.BuyTool (CoinDbo.KEY_TOOL_BULLDOZER , 1);
				} else {
					BuyCoin ();
				}
	}
	
	public void MsgGotoShop(GameObject go)
	{
		Debug.Log (">>" + go.name);
	}
	
	public void BuyCoin()
	{
		AndroidJavaClass jc= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity");
		// Passes the panel name as the argument to the activity method showDodingPay.
		jo.Call("showDodingPay","Panel_BuyItem");	
	}
	
	public void GetCoin(string integral){
		// Only adds to the stored coins; the label picks up the new total on the next Update.
		dbo.AddCoin (int.Parse(integral));
	}
}
