/*
 * Lets the player drag one item, picked by ToolName 1 to 4, with a finger. A touch sender passes
 * each event as a Hashtable. OnTouchEvent ignores the event unless isCanMove finds the item
 * unlocked for the current level and in stock. When it passes, the sprite's depth rises on start,
 * the sprite follows the finger at double scale on down and stationary phases, and on end it is
 * put back and BunTableController.Instance.endEffectGroup is called. Start must run before any
 * event, because it records the depth, position and scale that every restore returns to.
 */
using System;
using System.Collections;
using UnityEngine;

public class GuiDrag : MonoBehaviour
{
		public static string TOUCH_PHASE = "touch_phase";
		public static string PHASE_DOWN = "phase_down";
		public static string PHASE_START = "phase_start";
		public static string PHASE_END = "phase_end";
		public static string PHASE_CANCEL = "phase_cancel";
		public static string PHASE_STATION = "phase_station";
	
		public static string TOUCH_POSIT = "touch_posit";
		public static string TOUCH_LAYER_ID = "layer_id";
		public static string TOUCH_LAYER_NAME = "layer_name";
	
		public static string SHOP_ITEM_1 = "ShopItem1";
		public static string SHOP_ITEM_2 = "ShopItem2";
		public static string SHOP_ITEM_3 = "ShopItem3";
		public static string SHOP_ITEM_4 = "ShopItem4";
	
		public Camera parentCamera;
		public GameObject freeCoinDialog;
		public int ToolName;
	
		private UISlicedSprite background;
		private int orginalDepth = 1;
		private Vector3 orginalPos;
		private float lastTouchTime;
		private Vector3 orginalScl;
		private CoinDbo dbo = new CoinDbo();
	
		void Awake()
		{
				
		}
	
		// Use this for initialization
		void Start()
		{
				freeCoinDialog.SetActive(false);
			
				orginalPos = this.gameObject.transform.localPosition;
				orginalScl = this.gameObject.transform.localScale;
				background = this.gameObject.transform.GetComponent<UISlicedSprite>();
				orginalDepth = background.depth;
		}
	
		// Update is called once per frame
		void Update()
		{
				// lastTouchTime stays 0 until a touch arrives, so nothing happens before the first
				// event. Once more than half a second passes with no new event, the sprite is
				// restored and endEffectGroup runs once, as PHASE_END does.
				if(lastTouchTime > 0 && Time.time - lastTouchTime > 0.5f)
				{
						background.depth = orginalDepth;
						this.gameObject.transform.localPosition = orginalPos;
						this.gameObject.transform.localScale = orginalScl;
						lastTouchTime = 0;
						
						BunTableController.Instance.endEffectGroup();
				}
		}
	
		public void OnTouchEvent(Hashtable ht)
		{
				// The unlock and stock check runs on every event and also sets
				// LoadingController.isDragProp, so once the stock reaches 0, further events are
				// ignored.
				if(isCanMove())
				{
						// The Hashtable must hold a string under TOUCH_PHASE and a boxed int under
						// TOUCH_LAYER_ID; a missing or differently typed value makes the cast
						// throw.
						String phase = (string)ht[TOUCH_PHASE];
						int touchlayer = (int)ht[TOUCH_LAYER_ID];
						
						// Only layer ids of 1 or less move the sprite; higher layers are dropped
						// here.
						if( touchlayer > 1 )
							return;
					
						if(phase.Equals(PHASE_END))
						{
								lastTouchTime = 0;
								background.depth = orginalDepth;
								this.gameObject.transform.localPosition = orginalPos;
								this.gameObject.transform.localScale = orginalScl;
								BunTableController.Instance.endEffectGroup();
						}
					
						if(phase.Equals(PHASE_START))
						{
								// Depth goes up by one for each start and comes back only on end
								// or timeout, so two starts with no end leave it two above the
								// original.
								background.depth ++;
				
								lastTouchTime = Time.time;
						}
					
						if(phase.Equals(PHASE_DOWN))
						{
								lastTouchTime = Time.time;
								
								Vector3 screenPos = (Vector3) ht[TOUCH_POSIT];
								
								Vector3 worldPos = parentCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 831));
								
								// The touch point is taken into world space through parentCamera
								// at depth 831, then shifted and divided before it is used as the
								// local position. For example, a world point (0, 0) lands at about
								// (216.9, 389.8).
								this.gameObject.transform.localPosition = new Vector3((worldPos.x+256)/1.18f, (worldPos.y+460)/1.18f, this.gameObject.transform.localPosition.z);
								this.gameObject.transform.localScale = orginalScl * 2;
						}
					
						if(phase.Equals(PHASE_STATION))
						{
								lastTouchTime = Time.time;
						
								Vector3 screenPos = (Vector3) ht[TOUCH_POSIT];
								
								Vector3 worldPos = parentCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 831));
						
								this.gameObject.transform.localPosition = new Vector3((worldPos.x+256)/1.18f, (worldPos.y+460)/1.18f, this.gameObject.transform.localPosition.z);
								this.gameObject.transform.localScale = orginalScl * 2;
						}
				
						return;
				}
		}

		public bool isCanMove()
		{
				// The stored level is raised by one before the comparison. With a stored level of
				// 4 and a limit of 5, the test is 5 > 5, so the item stays locked. Any ToolName
				// outside 1 to 4 falls through to false.
				int currentLevel = LoadingController.gameStatus.currentLevel + 1;
			
				switch(ToolName)
				{
						case 1:
							if(currentLevel > BottomShopLogic.ItemLimit1)
							{
									if(dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BOMB) > 0)
									{
											LoadingController.isDragProp = true;
											return true;
									}
							}
							break;
						
						case 2:
							if(currentLevel > BottomShopLogic.ItemLimit2)
							{
									if(dbo.GetToolNumByName(CoinDbo.KEY_TOOL_THUNDER) > 0)
									{
										
											LoadingController.isDragProp = true;
											
											return true;
									}
							}
							break;
						
						case 3:
							if(currentLevel > BottomShopLogic.ItemLimit3)
							{
									if(dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BALLOON) > 0)
									{
										
											LoadingController.isDragProp = true;
											return true;
									}
							}
							break;
						
						case 4:
							if(currentLevel > BottomShopLogic.ItemLimit4)
							{
									if(dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BULLDOZER) > 0)
									{
										
											LoadingController.isDragProp = true;
											return true;
									}
							}
							break;
				}
			
				// Runs whenever no case returned true, so isDragProp always matches the result of
				// the latest check.
				LoadingController.isDragProp = false;

				return false;
		}
	
		public void ConsumeCoin(int toolId)
		{
				// Spends 50 coins per tool number, from 50 for tool 1 up to 200 for tool 4; any
				// other id spends nothing.
				switch(toolId)
				{
						case 1:
								dbo.ConsumeCoin(CoinDbo.PRICE_TOOL_BOMB);
								break;
						
						case 2:
							dbo.ConsumeCoin(CoinDbo.PRICE_TOOL_THUNDER);
							break;
						case 3:
							dbo.ConsumeCoin(CoinDbo.PRICE_TOOL_BALLOON);
							break;
						case 4:
							dbo.ConsumeCoin(CoinDbo.PRICE_TOOL_BULLDOZER);
							break;
				}
		}
	
		public void GetFreeCoin()
		{
				if(freeCoinDialog != null)
				{
				}
		}
}
