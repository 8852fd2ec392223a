/*
 * Free-coin dialog that shows the balance on start, opens the Android offer wall and credits coins
 * the wall reports back as text, refreshing the label.
 */
using UnityEngine;

public class FreeCoinDialogLogic : MonoBehaviour {
public UILabel remianCoin;
	public GameObject freeCoinDialog;
	private CoinDbo dbo = new CoinDbo();

	// Use this for initialization
	void Start () {

		remianCoin.text = ""+dbo.CoinNum();
	}

	// Update is called once per frame
	void Update () {

	}

	public void AddCoinFromOfferWall(string num)
	{
		// A non-numeric amount makes int.Parse throw; the catch logs it and leaves the balance and
		// label unchanged.
		try
		{
			Debug.Log("Add:"+num);
			dbo.AddCoin(int.Parse(num));
			remianCoin.text = ""+dbo.CoinNum();
		}catch (System.Exception ex)
		{
			Debug.Log(ex.ToString());
		}
	}

	public void OnFreeCoinShow()
	{
		GameObject dialogBox = freeCoinDialog;
		if (dialogBox != null) {
			dialogBox.SetActive(true);
		}
	}

	public void OnFreeCoinShowed()
	{

	}

	public void OpenOfferWallForCoin()
	{
		// Errors from the Java bridge are logged here rather than thrown to the caller.
		try
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("showIntegralWall",new object[]{""});
		}catch (System.Exception ex)
		{
			Debug.Log(ex.ToString());
		}

	}

	public void OpenWeChatForCoin()
	{
		Debug.Log("WeChat coin");
	}
}
