/*
 * Drives the coin-purchase panels. Buttons hide a panel by moving it to a fixed far-off local
 * position. A buy button passes a pay mode name to getIntegral, which calls the method of that
 * name on the current Android activity. GetIntegral takes a coin amount as a string, adds it to
 * the stored total through CoinDbo and refreshes both coin labels.
 */
using UnityEngine;

public class BuyCoinDialog : MonoBehaviour {	
	public  GameObject panelBuyCoin;
	public  GameObject panelBuyItem;
	public  GameObject panelBuyBomb;
	public UILabel TotalCoin;
	public UILabel TotalCoinBar;
	private string INTEGRAL1="payMode1";
	private string INTEGRAL2="payMode2";
	private string INTEGRAL3="payMode3";
	private CoinDbo dbo = new CoinDbo();
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnBuyCoinShow()
	{
	 
		
	}
	
	public void OnBuyCoinShowed()
	{
	 
		
	}
	
	public void BuyCoinClose()
	{
		Animation animation = gameObject.GetComponent<Animation>();
		
		// Flips the sign of the ShowDialogs clip speed so the following Play runs the clip in
		// reverse. The flipped sign stays on the clip for later calls.
		animation["ShowDialogs"].speed = animation["ShowDialogs"].speed * -1F;
		
		animation.Play();
	}
	
	public void BuyCoinClose2()
	{
		// Hides the panel by moving it to local y 2500 rather than deactivating it. The other
		// close and buy methods use the same position.
		panelBuyCoin.transform.localPosition = new Vector3(0f,2500f,831f);
	}
	
	public void BuyBombClose()
	{
		panelBuyBomb.transform.localPosition = new Vector3(0f,2500f,831f);
		Animation animation = panelBuyCoin.GetComponent<Animation>();
		animation.Play("ShowDialogBuycoins");
	}
	 
	 
	public void BuyCoins1()
	{
		panelBuyCoin.transform.localPosition =new Vector3(0f,2500f,831f);
		getIntegral(INTEGRAL1);
	}
	
	public void BuyCoins2()
	{
		panelBuyCoin.transform.localPosition =new Vector3(0f,2500f,831f);
		getIntegral(INTEGRAL2);
	}
	
	public void BuyCoins3()
	{
		panelBuyCoin.transform.localPosition =new Vector3(0f,2500f,831f);
		panelBuyBomb.transform.localPosition = new Vector3(0f,2500f,831f);
		getIntegral(INTEGRAL3);
	}
	
	public void getIntegral(string name)
	{
		 
		AndroidJavaClass jc= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity");
		// The pay mode name is the Java method invoked on the activity, with an empty string as
		// its only argument.
		jo.Call(name,string.Empty );	
	}
	
	
	public void GetIntegral(string integral)
	{
		// int.Parse throws on a non-numeric string, and then neither the stored coins nor the
		// labels change.
		dbo.AddCoin (int.Parse(integral));
		TotalCoin.text = dbo.CoinNum ().ToString ();
		
		TotalCoinBar.text = dbo.CoinNum ().ToString ();
	}
 
}
