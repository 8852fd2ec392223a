/*
 * Runs the level-selection screen from two paths. Start turns the saved best level into
 * userMaxLevel and the opening curPage, fills the star and coin labels, and paints the page dots
 * and the 20 level buttons. Every later swipe or arrow key changes curPage within 1–4 and repaints
 * through the same two methods, so those methods depend only on curPage, userMaxLevel and saved
 * stars. Escape leaves through the Loading scene, and GetIntegral credits coins to the stored
 * balance and both coin labels.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class Levels : MonoBehaviour
{
	public int clickedLevel = 0;
	public int maxSubLevel;
	
	public UIButton[] buttonArray;
	public float pageSize = 20f;
	
	public float   touchBeginX = 0f;	
	public float   touchEndX = 0f;
	public int curPage;
	
	public GameObject goBtn;
	
	
	int userMaxLevel = 0;
	
	UIPanel panel_shop;
	
	UIPanel panel_buycoins;	//购金币 Panel
	
	public UILabel TotalCoin;		//用户的金币数量
	public UILabel TotalCoinBar;	//shop 里面的金币
	
	
	
	tk2dSprite BunBackAnim;
	
	GameObjectPool poolSpriteCorner;	
	
	CoinDbo dbo = new CoinDbo();	
	LevelsStore db = new LevelsStore();
	string INTEGRAL1 = "payMode1";
	string INTEGRAL2 = "payMode2";
	string INTEGRAL3 = "payMode3";
	
	
	void Start ()
	{
		userMaxLevel = db.GetMaxLevel();
		// -1, meaning nothing saved, becomes 0 so level 1 is playable; otherwise the level after
		// the best saved one opens, capped at 79, the final level of 80.
		if(userMaxLevel + 1 < 80)
		{
			userMaxLevel ++;
		}else{
			userMaxLevel = 79;
		}
		
		
		UILabel totalStars = GameObject.Find("label_star_current").GetComponent<UILabel>();
		UILabel totalStars2 = GameObject.Find("label_star_total").GetComponent<UILabel>();
		totalStars.text = "" + db.GetTotalStar();
		// 240 is 80 levels times three stars.
		totalStars2.text = "240";
		
		int _TotalCoin = dbo.CoinNum();
	   	// This local hides the TotalCoin field of the same name, so the field itself is left unset
	   	// here.
	   	UILabel TotalCoin = GameObject.Find("label_coin_number").GetComponent<UILabel>();
		TotalCoin.text = _TotalCoin.ToString();
		
		panel_buycoins = GameObject.Find("panel_buycoins").GetComponent<UIPanel>();
		
		// The division is done in float: userMaxLevel 45 gives 2.25, which floors to 2 and lands
		// on page 3.
		curPage = Mathf.FloorToInt(userMaxLevel / pageSize) + 1;
		curPage = (curPage == 0) ? 1 : curPage;
	
		setProgressBar();
		setLevelStar();
		
		SoundMusicStart();
	}
	
	void SoundMusicStart() 
	{
		if( PlayerPrefs.GetInt("isMutedBg") == 1 )
		{
			audio.Play();
		}else{
			audio.Pause();
		}
	}
	
	
	
	public void setProgressBar ()
	{
		UISprite progressBar = null;
		for(int i = 1;i < 5; i ++)
		{
			string spriteName = "level_page"+i;
			// The four dots are looked up by name on every call, and each must exist, or
			// GetComponent on the null result throws.
			progressBar = GameObject.Find(spriteName).GetComponent<UISprite>();		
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
	
	
	public void setLevelStar()
	{
		UIButton button = null;
		UILabel label = null;
		UISprite image_level_bg = null;
		UISprite spriteLeft = null;
		UISprite spriteCenter = null;
		UISprite spriteRight = null;
		bool isLocked = true;
		
		GameObject goRing = null;
		
		// The zero-based level for a button is (curPage-1)*20 + buttonTag - 1, so page 3, button 5
		// is level 44, shown as 45 and open while 44 <= userMaxLevel.
		for (int buttonTag = 1; buttonTag <= 20; buttonTag++)
		{
			isLocked = true;
			int curlevel = (curPage - 1) * 20 + buttonTag - 1;

			if(curlevel <= userMaxLevel ){
				isLocked = false;
			}
			
			string spritename = "";
			if(isLocked){
				spritename = "level_btn_no";
			}else{
				spritename = "level_btn_" + (curlevel + 1);
			}
			
			button = buttonArray[buttonTag-1];
			// The button's GameObject name carries the one-based level, or level_btn_no when
			// locked, so the clicked object identifies its level.
			button.name = spritename;
			label = button.GetComponentInChildren<UILabel>();
			image_level_bg = button.transform.Find("image_level_bg").GetComponent<UISlicedSprite>();
			spriteLeft = button.transform.Find("image_star_left").GetComponent<UISprite>();
			spriteCenter = button.transform.Find("image_star_center").GetComponent<UISprite>();
			spriteRight = button.transform.Find("image_star_right").GetComponent<UISprite>();
			goRing = button.transform.Find("ring 26").gameObject;
		
			if (isLocked)
			{
				goRing.gameObject.SetActive(false);
				button.GetComponent<UIButtonPlayAnimation>().enabled = false;
				switch (curlevel + 1 )
				{
				case 5:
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
				label.enabled = false;
				spriteLeft.enabled = false;
				spriteCenter.enabled = false;
				spriteRight.enabled = false;
			}else{
				button.GetComponent<UIButtonPlayAnimation>().enabled = true;
				if (Const.levelbg[curlevel].Equals("s"))
				{}
				else if (Const.levelbg[curlevel].Equals("b"))
				{}
				else if (Const.levelbg[curlevel].Equals("p"))
				{}
				image_level_bg.spriteName = "points_box_blue";
				
				label.enabled = true;
				label.text = ((curPage - 1) * 20 + (buttonTag)).ToString();
				
				// Each comparison reads PlayerPrefs again; 3, 2 or 1 colours that many stars and
				// greys the rest, and 0 hides them and shows the ring.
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
		// Waits 0.1 s of scaled time, then routes through the Loading scene with LevelMain as its
		// target.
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
		int isMove = 0;
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Only the first touch is read; its x at Began survives in a field until its Ended
			// phase in a later frame.
			if (Input.touchCount>0)
			{
			
				if (Input.touches[0].phase == TouchPhase.Began)
				{
					touchBeginX = Input.touches[0].position.x;
				}
				if (Input.touches[0].phase == TouchPhase.Ended)
				{
					touchEndX = Input.touches[0].position.x;
					
					if (Mathf.Abs(touchBeginX - touchEndX) > 30) {
						if(touchBeginX > touchEndX){
							isMove = 1;
						}else{
							isMove = -1;
						}
					}
				}
			}
		}else{
			if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				isMove =  1;
			}
			// When both arrows go down in one frame, this later check wins and the page moves
			// back.
			if (Input.GetKeyDown(KeyCode.LeftArrow))
			{
				isMove = -1;
			}
		}
		
		if( isMove != 0)
		{	
			curPage = curPage + isMove;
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
		
		GameObject effect = poolSpriteCorner.Spawn(gridPos, Quaternion.identity);
		effect.transform.parent = this.gameObject.transform;
		effect.transform.localPosition = new Vector3(gridPos.x, gridPos.y, gridPos.z);
		effect.transform.localRotation = new Quaternion(0, 0, 0, 0);
		effect.transform.localScale = new Vector3(1, 1, 1);
		
		return effect;
	}
	
	
	/// <summary>
	/// Works only on Android, calling showIntegralWall on the current activity with an empty
	/// string.
	/// </summary>
	public void getIntegral(string name)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		jo.Call("showIntegralWall", "");
		
	}
	public void GetIntegral(string integral)
	{
		// A non-numeric amount makes int.Parse throw before any coin is added; both labels then
		// show the stored balance reread from CoinNum.
		dbo.AddCoin(int.Parse(integral));
	   	TotalCoin.text = dbo.CoinNum().ToString();
		TotalCoinBar.text = dbo.CoinNum().ToString();
	}
	
}
