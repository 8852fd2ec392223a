/*
 * Keeps coins, tool counts and daily-login state in PlayerPrefs, each under its own string key.
 * Every instance therefore reads and writes the same stored values and holds no state of its own
 * beyond the key names. Coin reads default to 200 when the key is absent, and tool counts default
 * to 0. BuyTool matches a tool key to its price, deducts the coins through ConsumeCoin and then
 * adds the tool through AddTool. DadilyCoinReward and ComboDays compare the stored last-use day
 * with today to extend or restart a day streak.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

 
public class CoinDbo {
 
	
	public static string KEY_TOTAL_COIN="total_coin1";
	public static string KEY_TOOL_DOUBLE="num_double";
	public static string KEY_TOOL_STEP="num_step";
	public static string KEY_TOOL_BOMB="num_bomb";//全炸
	public static string KEY_TOOL_THUNDER="num_thunder";
	public static string KEY_TOOL_BALLOON="num_balloon";
	public static string KEY_TOOL_BULLDOZER="num_bulldozer";
	
    public static string KEY_TEMP_TOOL_T="num_temp_t";
	public static string KEY_TEMP_TOOL_STEP="num_temp_step";
	public static string KEY_TEMP_TOOL_BOMB="num_temp_bomb";//保留一色
	
	
	public static int PRICE_TOOL_DOUBLE=50;
	public static int PRICE_TOOL_STEP=100;
	public static int PRICE_TOOL_BOMB=50;
	public static int PRICE_TOOL_THUNDER=100;
	public static int PRICE_TOOL_BALLOON=150;
	public static int PRICE_TOOL_BULLDOZER=200;
 
	
	public static int PRICE_TEMP_TOOL_STEP=100;
	public static int PRICE_TEMP_TOOL_BOMB=150;//保留一个颜色	
	public static int PRICE_TEMP_TOOL_T=200;	
	private string KEY_LAST_USE_DAY = "last_day";
	private string KEY_COMBO_DAYS = "combo_day";
	
	public static string PRICE_BOMB_NUM="bomb_number";
	public static string PRICE_CROSS_NUM="cross_number";
	public static string PRICE_COLOUR_NUM="colour_number";
	public static string PRICE_BULLDOZER_NUM="bulldozer_number";

	/// <summary>
	/// Maps each permanent tool key to its effect. GetTool iterates only these keys, so the temp
	/// tool keys never appear in its list.
	/// </summary>
	public static Dictionary<string,BunEffect> EffectSet = new Dictionary<string,BunEffect>(){
		{KEY_TOOL_DOUBLE,BunEffect.Score},
		{KEY_TOOL_STEP,BunEffect.Step},
		{KEY_TOOL_BOMB,BunEffect.Bomb},
		{KEY_TOOL_THUNDER,BunEffect.Cross},
		{KEY_TOOL_BALLOON,BunEffect.Colour},
		{KEY_TOOL_BULLDOZER,BunEffect.Push},
		 
	};
	
	public int GetToolNumByName(string toolName){
		return PlayerPrefs.GetInt (toolName, 0);
	}
	
	public ArrayList GetTool(){
		ArrayList tools = new ArrayList ();
		foreach (KeyValuePair<string,BunEffect>item in EffectSet) {
			int count=	 PlayerPrefs.GetInt (item.Key, 0);
			if(count>0){
				EffectTool et;
				et= new EffectTool();
				et.toolName=item.Key;
                et.Effect=item.Value; 
				tools.Add(et);
				Debug.Log("Tools:"+item.Key+",Count:"+item.Value);
			}
		}
		return tools;
	}	
	
	 
	
	public void AddCoin(int c){
		// An absent key reads as 200, so a new player starts with 200 coins and the first AddCoin
		// stores 200 + c.
		int coin = PlayerPrefs.GetInt (KEY_TOTAL_COIN, 200);
		if (coin + c < int.MaxValue) {
		 
			PlayerPrefs.SetInt (KEY_TOTAL_COIN, coin + c);
		}
		
	}
	
	/// <summary>
	/// Deducts only when the balance covers c. Example: with 200 stored, c = 150 leaves 50 and
	/// returns true, while c = 250 writes nothing and returns false.
	/// </summary>
	public bool ConsumeCoin(int c){
		int coin = PlayerPrefs.GetInt (KEY_TOTAL_COIN, 200);
		if (coin >= c) {
			coin= coin-c;
			PlayerPrefs.SetInt (KEY_TOTAL_COIN, coin);
			return true;
		}
		return false;
		
	}
	
	public int CoinNum(){
		return PlayerPrefs.GetInt (KEY_TOTAL_COIN, 200);
		
	}
	
	/// <summary>
	/// Each branch compares the name first, so ConsumeCoin runs only for the matching key. The
	/// price is charged once per call while num units are added. An unknown key, or too few coins,
	/// returns false and changes nothing.
	/// </summary>
	public bool BuyTool(string toolName,int num){
		if (toolName.Equals (KEY_TOOL_DOUBLE)&& ConsumeCoin (PRICE_TOOL_DOUBLE)) {
			AddTool (toolName,num);
			return true;
		}
		
		if (toolName.Equals (KEY_TOOL_STEP)&& ConsumeCoin (PRICE_TOOL_STEP)) {
			AddTool (toolName,num);
			return true;
		}
		
		if (toolName.Equals (KEY_TOOL_BOMB)&& ConsumeCoin (PRICE_TOOL_BOMB)) {
			AddTool (toolName,num);
			return true;
		}
		
		if (toolName.Equals (KEY_TOOL_THUNDER)&& ConsumeCoin (PRICE_TOOL_THUNDER)) {
			AddTool (toolName,num);
			return true;
		}
		
		if (toolName.Equals (KEY_TOOL_BALLOON)&& ConsumeCoin (PRICE_TOOL_BALLOON)) {
			AddTool (toolName,num);
			return true;
		}
		
		if (toolName.Equals (KEY_TOOL_BULLDOZER)&& ConsumeCoin (PRICE_TOOL_BULLDOZER)) {
			AddTool (toolName,num);
			return true;
		}
		
		if (toolName.Equals (KEY_TEMP_TOOL_STEP)&& ConsumeCoin (PRICE_TEMP_TOOL_STEP)) {
			AddTool (toolName,num);
			return true;
		}
		
		if (toolName.Equals (KEY_TEMP_TOOL_BOMB)&& ConsumeCoin (PRICE_TEMP_TOOL_BOMB)) {
			AddTool (toolName,num);
			return true;
		}
		
		if (toolName.Equals (KEY_TEMP_TOOL_T)&& ConsumeCoin (PRICE_TEMP_TOOL_T)) {
			AddTool (toolName,num);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Works like ConsumeCoin but on a tool key with a default of 0. Asking for more than is stored
	/// leaves the count unchanged and returns false.
	/// </summary>
	public bool ConsumeTool(string toolName,int num){
		int tools = PlayerPrefs.GetInt (toolName, 0);
		if (tools >= num) {
			tools= tools-num;
			PlayerPrefs.SetInt (toolName, tools);
			return true;
		}
		return false;
		
	}
	
	/// <summary>
	/// Returns the coins granted, or -1 when there is nothing to show. The very first call still
	/// grants 10 coins and starts the streak at 1, but returns -1.
	/// </summary>
	public int DadilyCoinReward(){
		string lastDay= PlayerPrefs.GetString (KEY_LAST_USE_DAY, string.Empty);
		if (!lastDay.Equals (string.Empty)) {
			Debug.Log(lastDay);
			// Only calendar dates are compared, so the time of day does not matter. A value stored
			// late yesterday and checked early today gives diffDay 1.
			DateTime lastDate=DateTime.Parse(lastDay);
			DateTime now=DateTime.Now;
			int diffDay = now.Date.Subtract(lastDate.Date).Days;
		 
			Debug.Log("DiFF:"+diffDay);
			if(diffDay==0){
				return -1;//没变化
			}else if(diffDay==1){
				PlayerPrefs.SetString(KEY_LAST_USE_DAY , string.Empty+DateTime. Now);
				int comboDays = PlayerPrefs.GetInt(KEY_COMBO_DAYS, 0);
				int totalcoin = PlayerPrefs.GetInt (KEY_COMBO_DAYS, 0);
				int comboReward=0;
				// The reward rises by 10 for each started block of five combo days. comboDays 0
				// gives 0, 1 to 5 give 10, and 6 to 10 give 20.
				if(comboDays%5 ==0){
					comboReward= comboDays/5; 
				}else{
					comboReward=comboDays/5+1;
				}
				
				if(totalcoin+comboReward*10 < int.MaxValue){
					Debug.Log ("Combo:"+comboReward*10);
					PlayerPrefs.SetInt(KEY_COMBO_DAYS, totalcoin+comboReward*10);
					AddCoin(comboReward*10);
				}
				 
				
				
				// This write replaces the value stored under KEY_COMBO_DAYS above, so the stored
				// combo ends as comboDays + 1.
				if(comboDays+1 < int.MaxValue){
					Debug.Log ("day Combo:"+(comboDays+1));
					PlayerPrefs.SetInt(KEY_COMBO_DAYS, comboDays+1);
				}
				
				return comboReward*10;
				
			}else if(diffDay>1){
				// A gap of two or more days restarts the streak at 1 and grants a flat 10 coins.
				Debug.Log ("day Combo broken:");
				PlayerPrefs.SetString(KEY_LAST_USE_DAY , string.Empty+DateTime. Now);
				PlayerPrefs.SetInt(KEY_COMBO_DAYS, 1);
				AddCoin(10);
				return 10;
				
			}else if(diffDay <0){
				//系统时间不正常
				return -1;
			}
			
		}	else{
			PlayerPrefs.SetString(KEY_LAST_USE_DAY , string.Empty+DateTime. Now);
			PlayerPrefs.SetInt(KEY_COMBO_DAYS, 1);
			AddCoin(10);
			return -1;
		}
		
		return -1;//没变化
	}
	
	
	/// <summary>
	/// Shares the last-day and combo keys with DadilyCoinReward but grants no coins. It returns the
	/// streak day from 1 to 5 and resets the stored count to 0 after day five. Example: a stored 3
	/// returns 4 the next day; a stored 4 returns 5 and stores 0. A call on the same day returns 0.
	/// </summary>
	public int ComboDays(){
		string lastDay= PlayerPrefs.GetString (KEY_LAST_USE_DAY, string.Empty);
		if (!lastDay.Equals (string.Empty)) {
			Debug.Log(lastDay);
			DateTime lastDate=DateTime.Parse(lastDay);
			DateTime now=DateTime.Now;
			int diffDay = now.Date.Subtract(lastDate.Date).Days;
		 
			Debug.Log("DiFF:"+diffDay);
			if(diffDay==0){
				return 0;//没变化
			}else if(diffDay==1){
				PlayerPrefs.SetString(KEY_LAST_USE_DAY , string.Empty+DateTime. Now);
				int comboDays = PlayerPrefs.GetInt(KEY_COMBO_DAYS, 0);
				if(comboDays+1>=5){
					PlayerPrefs.SetInt(KEY_COMBO_DAYS, 0);
					return 5;
				}else{
					PlayerPrefs.SetInt(KEY_COMBO_DAYS,comboDays+1);
					return comboDays+1;
				}
				
			}else if(diffDay>1){
				
				PlayerPrefs.SetString(KEY_LAST_USE_DAY , string.Empty+DateTime. Now);
				PlayerPrefs.SetInt(KEY_COMBO_DAYS, 1);
				return 1;
				
			}else if(diffDay <0){
				//系统时间不正常
				return 1;
			}
			
		}	else{
			PlayerPrefs.SetString(KEY_LAST_USE_DAY , string.Empty+DateTime. Now);
			PlayerPrefs.SetInt(KEY_COMBO_DAYS, 1);
			return 1;
		}
		
		return 1;//没变化
	}
	/// <summary>
	/// An absent tool key counts as 0, so the first add of 1 stores 1.
	/// </summary>
	public void AddTool(string toolName,int num){
		int tools = PlayerPrefs.GetInt(toolName, 0);
		if (tools+num < int.MaxValue) {
			PlayerPrefs.SetInt(toolName,tools+num);
			
		}
	}
}
