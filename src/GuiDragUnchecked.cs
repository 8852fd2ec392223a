/*
 * Moves an item sprite with the finger in the same way as GuiDrag, with the same depth, restore
 * and half-second timeout steps. However, OnTouchEvent here never calls isCanMove, so every event
 * on layer 1 or lower moves the sprite regardless of level or stock. The touch position is mapped
 * with a shift on x only. Start reads the depth, position and scale for later restores and leaves
 * freeCoinDialog as it is.
 */
using System;
using System.Collections;
using UnityEngine;

public class GuiDragUnchecked : MonoBehaviour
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
			
				orginalPos = this.gameObject.transform.localPosition;
				orginalScl = this.gameObject.transform.localScale;
				background = this.gameObject.transform.GetComponent<UISlicedSprite>();
				orginalDepth = background.depth;
		}
	
		// Update is called once per frame
		void Update()
		{
				// The restore runs once after the timeout, as an end phase does.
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
				// Phase and layer are read with GuiDrag's key strings, while the position below
				// uses this class's TOUCH_POSIT. Both sets hold identical values, and the event
				// must carry a string phase and a boxed int layer, or the casts throw.
				String phase = (string)ht[GuiDrag.TOUCH_PHASE];
				int touchlayer = (int)ht[GuiDrag.TOUCH_LAYER_ID];
				
				if( touchlayer > 1 )
				return;
			
				Debug.Log("Phase:" + phase);

				if(phase.Equals(GuiDrag.PHASE_END))
				{
						lastTouchTime = 0;
						background.depth = orginalDepth;
						this.gameObject.transform.localPosition = orginalPos;
						this.gameObject.transform.localScale = orginalScl;
						BunTableController.Instance.endEffectGroup();
				}
			
				if(phase.Equals(GuiDrag.PHASE_START))
				{
						// Each start raises depth by one, and only an end or the timeout returns
						// it to orginalDepth.
						background.depth ++;
		
						lastTouchTime = Time.time;
				}
			
				if(phase.Equals(GuiDrag.PHASE_DOWN))
				{
						lastTouchTime = Time.time;
						
						Vector3 screenPos = (Vector3) ht[TOUCH_POSIT];
						
						Vector3 worldPos = parentCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 831));
						Debug.Log("Wor:" + worldPos.ToString());
						
						// Only x is shifted by 256, and y is taken straight from world space with
						// no division. For example, a world point (10, -20) lands at local (266,
						// -20), with the scale doubled.
						this.gameObject.transform.localPosition = new Vector3(worldPos.x+256, worldPos.y, this.gameObject.transform.localPosition.z);
						this.gameObject.transform.localScale = orginalScl * 2;
						Debug.Log("Loc:" + this.gameObject.transform.localPosition.ToString());
				}
			
				if(phase.Equals(GuiDrag.PHASE_STATION))
				{
						lastTouchTime = Time.time;
				
						Vector3 screenPos = (Vector3) ht[TOUCH_POSIT];
						
						Vector3 worldPos = parentCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 831));
				
						this.gameObject.transform.localPosition = new Vector3(worldPos.x+256, worldPos.y, this.gameObject.transform.localPosition.z);
						this.gameObject.transform.localScale = orginalScl * 2;
				}
		}
	
		public bool isCanMove()
		{
				// An item is usable when the stored level plus one is greater than its limit and
				// its stock is above 0. This method leaves LoadingController.isDragProp unchanged,
				// and any ToolName outside 1 to 4 returns false.
				int currentLevel = LoadingController.gameStatus.currentLevel + 1;
			
				switch(ToolName)
				{
						case 1:
							if(currentLevel > BottomShopLogic.ItemLimit1)
							{
									if(dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BOMB) > 0)
									{
											return true;
									}
							}
							break;
						
						case 2:
							if(currentLevel > BottomShopLogic.ItemLimit2)
							{
									if(dbo.GetToolNumByName(CoinDbo.KEY_TOOL_THUNDER) > 0)
									{
											return true;
									}
							}
							break;
						
						case 3:
							if(currentLevel > BottomShopLogic.ItemLimit3)
							{
									if(dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BALLOON) > 0)
									{
											return true;
									}
							}
							break;
						
						case 4:
							if(currentLevel > BottomShopLogic.ItemLimit4)
							{
									if(dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BULLDOZER) > 0)
									{
											return true;
									}
							}
							break;
				}
			
				return false;
		}
	
		public void ConsumeCoin(int toolId)
		{
				// Charges 50 coins times the tool number for ids 1 to 4; any other id charges
				// nothing.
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
