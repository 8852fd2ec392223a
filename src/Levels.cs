/*
 * Drives the level-selection screen. Start reads the saved highest level, the star total and the
 * coin count, then picks the page that holds the next playable level. It then calls setProgressBar
 * and setLevelStar to paint the page dots and the 20 level buttons. Update turns Escape into a
 * delayed scene change, and a swipe or arrow key into a page change clamped to pages 1–4,
 * repainting both views each time. curPage and userMaxLevel are the state every repaint reads, and
 * GetIntegral adds rewarded coins and refreshes two labels.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class Levels : MonoBehaviour
{
	public int clickedLevel = 0;
	public int maxSubLevel; //每一级的子关的数目
	
	public UIButton[] buttonArray;
	public float pageSize = 20f;
	public float touchBeginX = 0f;
	public float touchEndX = 0f;
	public int curPage;
	public GameObject goBtn;
	
	int userMaxLevel = 0;
	UIPanel panel_shop;
	UIPanel panel_buycoins;	//购金币 Panel
	
	public UILabel TotalCoin;		//用户的金币数量
	public UILabel TotalCoinBar;	//shop 里面的金币
	
	tk2dSprite BunBackAnim;			//后面的泡泡效果
	GameObjectPool poolSpriteCorner;	
	
	
	CoinDbo dbo = new CoinDbo();
	LevelsStore db = new LevelsStore();
	string INTEGRAL1 = "payMode1";	//积分墙
	string INTEGRAL2 = "payMode2";
	string INTEGRAL3 = "payMode3";
	
	void Start ()
	{
		userMaxLevel = db.GetMaxLevel();
		// GetMaxLevel returns the highest level saved with at least one star, or -1 when there is
		// none, so adding one unlocks the level after it. For example, -1 becomes 0, so only level
		// 1 is open, and 23 becomes 24; anything from 79 up is held at 79, the last of 80 levels.
		if(userMaxLevel + 1 < 80)
		{
			userMaxLevel ++;
		}else{
			userMaxLevel = 79;
		}
		
		
		UILabel starCurrentLabel = GameObject.Find("label_star_current").GetComponent<UILabel>();
		UILabel starTotalLabel = GameObject.Find("label_star_total").GetComponent<UILabel>();
		starCurrentLabel.text = "" + db.GetTotalStar();
		starTotalLabel.text = "240";
		
	   	UILabel coinLabel = GameObject.Find("label_coin_number").GetComponent<UILabel>();
		coinLabel.text = dbo.CoinNum().ToString();
		
		panel_buycoins = GameObject.Find("panel_buycoins").GetComponent<UIPanel>();
		
		// userMaxLevel is divided as a float: 25 / 20 = 1.25, which floors to 1 and gives page 2,
		// while 0 gives page 1 and 79 gives page 4.
		curPage = Mathf.FloorToInt(userMaxLevel / pageSize) + 1; // 当前关卡所在的页数
		curPage = (curPage == 0) ? 1 : curPage;
	
		setProgressBar();
		setLevelStar();
		
		SoundMusicStart();
	}
	
	//播放音乐
	void SoundMusicStart() 
	{
		// audio is this component's AudioSource; music plays only when the stored isMutedBg value
		// is exactly 1, and a missing key reads as 0 and pauses it.
		if( PlayerPrefs.GetInt("isMutedBg") == 1 )
		{
			audio.Play();
		}else{
			audio.Pause();
		}
	}
	
	
	
	//设置进度条
	public void setProgressBar ()
	{
		UISprite progressBar = null;
		for(int i = 1;i < 5; i ++)
		{
			string pageObjectName = "level_page"+i;
			progressBar = GameObject.Find(pageObjectName).GetComponent<UISprite>();		
			if(i == curPage)
			{
				progressBar.spriteName = "level_page_yes";
				progressBar.transform.localScale = new Vector3(57,57,1);
			}else{
				progressBar.spriteName = "level_page_no";
				progressBar.transform.localScale = new Vector3(43,42,1);
			}
		}
	}
	
	
	//设置关卡的星级
	public void setLevelStar()
	{
		UIButton pButton = null;
		UILabel pLabel = null;
		UISprite image_level_bg = null;
		UISprite spriteLeft = null;
		UISprite spriteCenter = null;
		UISprite spriteRight = null;
		bool isLocked = true;
		
		GameObject goRing = null;  //解锁时候的那个圈圈
		
		// Each pass maps one of the 20 buttons to a zero-based level: on page 2, button 1 gives
		// (2-1)*20+1-1 = 20, which is labelled 21 and is open only if 20 <= userMaxLevel.
		for (int buttonTag = 1; buttonTag <= 20; buttonTag++)
		{
			isLocked = true;
			int curlevel = (curPage - 1) * 20 + buttonTag - 1; //当前的level

			if(curlevel <= userMaxLevel ){
				isLocked = false;
			}
			
			string buttonName = "";
			if(isLocked){
				buttonName = "level_btn_no";
			}else{
				buttonName = "level_btn_" + (curlevel + 1); //关卡从1开始
			}
			
			pButton = buttonArray[buttonTag-1];
			pButton.name = buttonName;
			pLabel = pButton.GetComponentInChildren<UILabel>();
			// Every button needs children named image_level_bg, image_star_left,
			// image_star_center, image_star_right and ring 26; Find returns null otherwise and the
			// chained call throws.
			image_level_bg = pButton.transform.Find("image_level_bg").GetComponent<UISlicedSprite>();
			spriteLeft = pButton.transform.Find("image_star_left").GetComponent<UISprite>();
			spriteCenter = pButton.transform.Find("image_star_center").GetComponent<UISprite>();
			spriteRight = pButton.transform.Find("image_star_right").GetComponent<UISprite>();
			goRing = pButton.transform.Find("ring 26").gameObject;
		
			if (isLocked)
			{
				goRing.gameObject.SetActive(false);
				pButton.GetComponent<UIButtonPlayAnimation>().enabled = false;
				switch (curlevel + 1 ) //关卡从1开始
				{
				case 5: //关卡从1开始
				case 6:
				case 7:
				case 8:
				case 10:
				case 12:
				case 14:
				case 16:
				case 21:
				case 31:
					break;
				default:
					break;
				}
				
				image_level_bg.spriteName = "points_box_lock";
				pLabel.enabled = false;
				spriteLeft.enabled = false;
				spriteCenter.enabled = false;
				spriteRight.enabled = false;
			}else{
				pButton.GetComponent<UIButtonPlayAnimation>().enabled = true;
				if (Const.levelbg[curlevel].Equals("s"))
				{}
				else if (Const.levelbg[curlevel].Equals("b"))
				{}
				else if (Const.levelbg[curlevel].Equals("p"))
				{}
				image_level_bg.spriteName = "points_box_blue";
				
				pLabel.enabled = true;
				pLabel.text = ((curPage - 1) * 20 + (buttonTag)).ToString();
				
				// GetLevelStar rereads PlayerPrefs for each branch. A count of 3, 2 or 1 shows
				// that many coloured stars with the rest grey, and 0 hides all stars and shows the
				// ring instead.
				if(db.GetLevelStar(curlevel) == 3){
					spriteLeft.enabled = true;
					spriteLeft.spriteName = "star1";
					spriteCenter.enabled = true;
					spriteCenter.spriteName = "star2";
					spriteRight.enabled = true;
					spriteRight.spriteName = "star3";
					goRing.gameObject.SetActive(false);
				}
				if(db.GetLevelStar(curlevel) == 2){
					spriteLeft.enabled = true;
					spriteLeft.spriteName = "star1";
					spriteCenter.enabled = true;
					spriteCenter.spriteName = "star2";
					spriteRight.enabled = true;
					spriteRight.spriteName = "star3_grey";
					goRing.gameObject.SetActive(false);
				}
				if(db.GetLevelStar(curlevel) == 1){
					spriteLeft.enabled = true;
					spriteLeft.spriteName = "star1";
					spriteCenter.enabled = true;
					spriteCenter.spriteName = "star2_grey";
					spriteRight.enabled = true;
					spriteRight.spriteName = "star3_grey";
					goRing.gameObject.SetActive(false);
				}
				if(db.GetLevelStar(curlevel) == 0){
					spriteLeft.enabled = false;
					spriteCenter.enabled = false;
					spriteRight.enabled = false;
					goRing.gameObject.SetActive(true);
				}
			}
			image_level_bg.color = new Color(255,255,255,255);
		}
	}
	
	public void MsgGotoMain()
	{
		StartCoroutine(GotoMain());
	}
	public IEnumerator GotoMain()
	{
		// The short wait is scaled time; the Loading scene is told to go on to LevelMain before it
		// is loaded.
		yield return new WaitForSeconds(0.1f);
		LoadingController.targetSceneName = "LevelMain";
		Application.LoadLevel("Loading");
	}
	
	void OnGUI() {
		
	}
	
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			StartCoroutine(GotoMain());
		}
		int direction = 0;
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (Input.touchCount>0)
			{
			
				if (Input.touches[0].phase == TouchPhase.Began)
				{
					touchBeginX = Input.touches[0].position.x;
				}
				if (Input.touches[0].phase == TouchPhase.Ended)
				{
					touchEndX = Input.touches[0].position.x;
					
					// A move of more than 30 pixels counts as a swipe, and a finger moving left,
					// say from x 400 to 200, goes to the next page.
					if (Mathf.Abs(touchBeginX - touchEndX) > 30) {
						if(touchBeginX > touchEndX){
							direction = 1;
						}else{
							direction = -1;
						}
					}
				}
			}
		}else{
			if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				direction =  1;
			}
			if (Input.GetKeyDown(KeyCode.LeftArrow))
			{
				direction = -1;
			}
		}
		
		if( direction != 0)
		{	
			curPage = curPage + direction;
			// Four pages of 20 cover the 80 levels; a swipe past either end still repaints the
			// same page.
			if(curPage <= 0)
			{
				curPage = 1;
			}
			if(curPage > 4)
			{
				curPage = 4;
			}
			
			setProgressBar();
			setLevelStar();
		}
	}
	
	
	public void UpdateRoateBackAnim()
	{
		BunBackAnim.gameObject.transform.Rotate(Vector3.forward * Time.deltaTime * 20, Space.Self);
	}
	
	private GameObject CreateNewBunEffectBackWithGridXY(UISprite spLevel) 
	{
		Vector3 gridPos = new Vector3(spLevel.transform.position.x, spLevel.transform.position.y, spLevel.transform.position.z);
		
		// The pooled object is reparented to this object and then given the sprite's world
		// coordinates as its local position, so it ends up placed relative to this object.
		GameObject effect = poolSpriteCorner.Spawn(gridPos, Quaternion.identity);
		effect.transform.parent = this.gameObject.transform;
		effect.transform.localPosition = new Vector3(gridPos.x, gridPos.y, gridPos.z);
		effect.transform.localRotation = Quaternion.identity;
		effect.transform.localScale = new Vector3(1, 1, 1);
		
		return effect;
	}
	
	
	public void getIntegral(string name)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		jo.Call("showIntegralWall", "");
		
	}
	public void GetIntegral(string integral)
	{
		// int.Parse throws on an empty or non-numeric amount before any coins are added. TotalCoin
		// and TotalCoinBar are never assigned in this class, so they must already be set on the
		// component.
		dbo.AddCoin(int.Parse(integral));
	   	TotalCoin.text = dbo.CoinNum().ToString();
		TotalCoinBar.text = dbo.CoinNum().ToString();
	}
	
}
