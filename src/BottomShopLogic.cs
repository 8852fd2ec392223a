/*
 * Drives the four item slots of the bottom shop bar every frame from the player's level and tool
 * stock. Update sets currentLevel to the stored level plus one. cornerButtonInit then walks the
 * four slots in order. It locks each slot below its static level limit; otherwise it grants one
 * free tool the first time, then shows either the owned count or a buy/add button depending on the
 * stock and coins held in CoinDbo. The same pass writes the static isItm flags that
 * BottonShowTeach reads to pick a tutorial. StageProperty separately writes one-time PlayerPrefs
 * values at levels 8, 12, 14 and 16.
 */
using UnityEngine;

public class BottomShopLogic : MonoBehaviour {

	/// <summary>
	/// Slot unlock thresholds are compared with currentLevel using strict greater-than, so
	/// ItemLimit1 of 7 unlocks slot 1 from currentLevel 8 onward; being static, a change here
	/// affects every instance.
	/// </summary>
	public static int ItemLimit1 = 7;

	public static int ItemLimit2 = 11;

	public static int ItemLimit3 = 13;

	public static int ItemLimit4 = 15;

	public UILabel ItemPrice1;

	public UILabel ItemPrice2;

	public UILabel ItemPrice3;

	public UILabel ItemPrice4;

	public UISprite ItemNum1;
	public UISprite ItemNum2;
	public UISprite ItemNum3;
	public UISprite ItemNum4;

	public UISprite Lock1;

	public UISprite Lock2;

	public UISprite Lock3;
	
	public UISprite Lock4;

	public TweenScale Tween1;

	public TweenScale Tween2;

	public TweenScale Tween3;

	public TweenScale Tween4;

	public GameObject Add1;

	public GameObject Add2;

	public GameObject Add3;

	public GameObject Add4;

	public GameObject BuyCoin1;

	public GameObject BuyCoin2;

	public GameObject BuyCoin3;

	public GameObject BuyCoin4;
	
	/// <summary>
	/// Per-component data access used for tool counts, the coin total and the free grants; each
	/// component creates its own instance.
	/// </summary>
	private CoinDbo dbo = new CoinDbo();

	/// <summary>
	/// Displayed level, one more than LoadingController.gameStatus.currentLevel; refreshed at the
	/// start of each Update before the other methods read it.
	/// </summary>
	private int currentLevel;

	// Use this for initialization
	private void Start () {
		// Hides every slot widget at start; the first Update then switches on whatever the level
		// and stock call for.
		Lock1.gameObject.SetActive(false);
		Lock2.gameObject.SetActive(false);
		Lock3.gameObject.SetActive(false);
		Lock4.gameObject.SetActive(false);
		Tween1.enabled = false;
		Tween2.enabled = false;
		Tween3.enabled = false;
		Tween4.enabled = false;
		BuyCoin1.SetActive(false);
		BuyCoin2.SetActive(false);
		BuyCoin3.SetActive(false);
		BuyCoin4.SetActive(false);
		Add1.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(false);
		Add2.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(false);
		Add3.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(false);
		Add4.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(false);
		ItemPrice1.gameObject.SetActive(false);
		ItemPrice2.gameObject.SetActive(false);
		ItemPrice3.gameObject.SetActive(false);
		ItemPrice4.gameObject.SetActive(false);
		ItemNum1.gameObject.SetActive(false);
		ItemNum2.gameObject.SetActive(false);
		ItemNum3.gameObject.SetActive(false);
		ItemNum4.gameObject.SetActive(false);
	}
	// Update is called once per frame
	void Update () {
		// Example: a stored level of 11 gives currentLevel 12, which passes ItemLimit1 (7) and
		// ItemLimit2 (11) but not ItemLimit3 (13).
		currentLevel = LoadingController.gameStatus.currentLevel+1;
		cornerButtonInit();
		StageProperty();
	}

	/// <summary>
	/// Blocks run in slot order and each unlocked block clears the other three isItm flags, so
	/// after the pass only the highest unlocked slot's flag is true; at currentLevel 12 only isItm2
	/// is left set.
	/// </summary>
	public void cornerButtonInit(){
		if (currentLevel>ItemLimit1) {
			BottonShowTeach.isItm1 = true;
			BottonShowTeach.isItm2 = false;
			BottonShowTeach.isItm3 = false;
			BottonShowTeach.isItm4 = false;
			// The ITEM1 key records that the free starter bomb was granted, so the grant happens
			// once per saved profile rather than every frame.
			if (PlayerPrefs.GetInt("ITEM1",0)==0) {
				print("dfdfdf");
				dbo.AddTool(CoinDbo.KEY_TOOL_BOMB,1);
				PlayerPrefs.SetInt("ITEM1",1);
			}
			// With no bombs left the slot shows a purchase path: BuyCoin1 when coins are below
			// PRICE_TOOL_BOMB, otherwise the Add1 button.
			if (dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BOMB) == 0) {
				ItemPrice1.gameObject.SetActive(false);
				ItemNum1.gameObject.SetActive(false);
				Lock1.gameObject.SetActive(false);
				Tween1.enabled=true;
				if (dbo.CoinNum() < CoinDbo.PRICE_TOOL_BOMB) {
					Add1.transform.gameObject.SetActive(false);
					BuyCoin1.SetActive(true);
				} else if (dbo.CoinNum() >= CoinDbo.PRICE_TOOL_BOMB) {
					Add1.transform.gameObject.SetActive(true);
					Add1.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(true);
					BuyCoin1.SetActive(false);
				}
			} else {
				// When bombs are owned their count is written into ItemPrice1, so in this state
				// that label shows a quantity, not a price.
				Add1.SetActive(false);
				BuyCoin1.SetActive(false);
				Lock1.gameObject.SetActive(false);
				Tween1.enabled=true;
				ItemPrice1.gameObject.SetActive(true);
				ItemNum1.gameObject.SetActive(true);
				ItemPrice1.text=string.Empty+dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BOMB);
			}
		} else {
			// Locked slot: the lock sprite shows, the tween stops and only this slot's tutorial
			// flag is cleared.
			Lock1.gameObject.SetActive(true);
			Tween1.enabled=false;
			BottonShowTeach.isItm1 = false;
		}
		// Same pattern as slot 1 for the thunder tool; here the free-grant check comes before the
		// flag writes, which gives the same result.
		if (currentLevel>ItemLimit2) {
			if (PlayerPrefs.GetInt("ITEM2",0)==0) {
				dbo.AddTool(CoinDbo.KEY_TOOL_THUNDER,1);
				PlayerPrefs.SetInt("ITEM2",1);
			}
			BottonShowTeach.isItm1 = false;
			BottonShowTeach.isItm2 = true;
			BottonShowTeach.isItm3 = false;
			BottonShowTeach.isItm4 = false;
			if (dbo.GetToolNumByName(CoinDbo.KEY_TOOL_THUNDER) == 0) {
				ItemPrice2.gameObject.SetActive(false);
				ItemNum2.gameObject.SetActive(false);
				Lock2.gameObject.SetActive(false);
				Tween2.enabled=true;
				if (dbo.CoinNum() < CoinDbo.PRICE_TOOL_THUNDER) {
					Add2.transform.gameObject.SetActive(false);
					BuyCoin2.SetActive(true);
				} else if (dbo.CoinNum() >= CoinDbo.PRICE_TOOL_THUNDER) {
					Add2.transform.gameObject.SetActive(true);
					Add2.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(true);
					BuyCoin2.SetActive(false);
				}
			} else {
				Add2.SetActive(false);
				BuyCoin2.SetActive(false);
				Lock2.gameObject.SetActive(false);
				Tween2.enabled=true;
				ItemPrice2.gameObject.SetActive(true);
				ItemNum2.gameObject.SetActive(true);
				ItemPrice2.text=string.Empty+dbo.GetToolNumByName(CoinDbo.KEY_TOOL_THUNDER);
			}
		} else {
			Lock2.gameObject.SetActive(true);
			Tween2.enabled=false;
			BottonShowTeach.isItm2 = false;
		}
		if (currentLevel>ItemLimit3) {
			if (PlayerPrefs.GetInt("ITEM3",0)==0) {
				dbo.AddTool(CoinDbo.KEY_TOOL_BALLOON,1);
				PlayerPrefs.SetInt("ITEM3",1);
			}
			BottonShowTeach.isItm1 = false;
			BottonShowTeach.isItm2 = false;
			BottonShowTeach.isItm3 = true;
			BottonShowTeach.isItm4 = false;
			if (dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BALLOON) == 0) {
				ItemPrice3.gameObject.SetActive(false);
				ItemNum3.gameObject.SetActive(false);
				Lock3.gameObject.SetActive(false);
				Tween3.enabled=true;
				if (dbo.CoinNum() < CoinDbo.PRICE_TOOL_BALLOON) {
					Add3.transform.gameObject.SetActive(false);
					BuyCoin3.SetActive(true);
				} else if (dbo.CoinNum() >= CoinDbo.PRICE_TOOL_BALLOON) {
					Add3.transform.gameObject.SetActive(true);
					Add3.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(true);
					BuyCoin3.SetActive(false);
				}
			} else {
				Add3.SetActive(false);
				BuyCoin3.SetActive(false);
				Lock3.gameObject.SetActive(false);
				Tween3.enabled=true;
				ItemPrice3.gameObject.SetActive(true);
				ItemNum3.gameObject.SetActive(true);
				ItemPrice3.text=string.Empty+dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BALLOON);
			}
		} else {
			Lock3.gameObject.SetActive(true);
			Tween3.enabled=false;
			BottonShowTeach.isItm3 = false;
		}
		if (currentLevel>ItemLimit4) {
			if (PlayerPrefs.GetInt("ITEM4",0)==0) {
				dbo.AddTool(CoinDbo.KEY_TOOL_BULLDOZER,1);
				PlayerPrefs.SetInt("ITEM4",1);
			}
			BottonShowTeach.isItm1 = false;
			BottonShowTeach.isItm2 = false;
			BottonShowTeach.isItm3 = false;
			BottonShowTeach.isItm4 = true;
			if (dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BULLDOZER) == 0) {
				ItemPrice4.gameObject.SetActive(false);
				ItemNum4.gameObject.SetActive(false);
				Lock4.gameObject.SetActive(false);
				Tween4.enabled=true;
				if (dbo.CoinNum() < CoinDbo.PRICE_TOOL_BULLDOZER) {
					Add4.transform.gameObject.SetActive(false);
					BuyCoin4.SetActive(true);
				} else if (dbo.CoinNum() >= CoinDbo.PRICE_TOOL_BULLDOZER) {
					Add4.transform.gameObject.SetActive(true);
					Add4.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(true);
					BuyCoin4.SetActive(false);
				}
			} else {
				Add4.SetActive(false);
				BuyCoin4.SetActive(false);
				Lock4.gameObject.SetActive(false);
				Tween4.enabled=true;
				ItemPrice4.gameObject.SetActive(true);
				ItemNum4.gameObject.SetActive(true);
				ItemPrice4.text=string.Empty+dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BULLDOZER);
			}
		} else {
			Lock4.gameObject.SetActive(true);
			Tween4.enabled=false;
			BottonShowTeach.isItm4 = false;
		}
	}

	/// <summary>
	/// Runs every frame, but each branch fires once, because its guard key defaults to 1 and is set
	/// to 0 after the first hit. Each branch writes 1 under the CoinDbo tool key when currentLevel
	/// equals that slot's limit plus one (8, 12, 14, 16).
	/// </summary>
	public void StageProperty(){
		if (currentLevel == 8 && PlayerPrefs.GetInt("bomb_tool", 1) == 1) {
			PlayerPrefs.SetInt(CoinDbo.KEY_TOOL_BOMB, 1);
			PlayerPrefs.SetInt("bomb_tool", 0);
		}
		if (currentLevel == 12 && PlayerPrefs.GetInt("cross_tool", 1) == 1) {
			PlayerPrefs.SetInt(CoinDbo.KEY_TOOL_THUNDER, 1);
			PlayerPrefs.SetInt("cross_tool", 0);
		}
		if (currentLevel == 14 && PlayerPrefs.GetInt("color_tool", 1) == 1) {
			PlayerPrefs.SetInt(CoinDbo.KEY_TOOL_BALLOON, 1);
			PlayerPrefs.SetInt("color_tool", 0);
		}
		if (currentLevel == 16 && PlayerPrefs.GetInt("push_tool", 1) == 1) {
			PlayerPrefs.SetInt(CoinDbo.KEY_TOOL_BULLDOZER, 1);
			PlayerPrefs.SetInt("push_tool", 0);
		}
	}
}
