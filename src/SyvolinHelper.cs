/*
 * Static helpers that set a layer on a GameObject and its whole hierarchy, classify the screen by
 * its height-to-width ratio, and trigger an NGUI button's animation by sending it OnClick.
 */
using UnityEngine;

public sealed class SyvolinHelper
{

	public static void SetGameObjectLayerRecursively(GameObject obj, int newLayer)
	{
		if( null == obj )
		{
			return;	
		}	

		obj.layer = newLayer;
		
		// The recursion reaches every descendant depth-first; a null obj stops at the top.
		foreach(Transform child in obj.transform)
		{
			if( null == child )
			{
				continue;	
			}	
			SetGameObjectLayerRecursively( child.gameObject, newLayer );
		}
	}	
	
	/// <summary>
	///	 更加给力的一个方法 判定机型

	/// </summary>
	/// <returns>The screen aspect ratio.</returns>
	/// 

	public static ScreenAspectRatio GetScreenAspectRatio()
	{
		//高度/宽度
		float heightRadio = (float)Screen.height / (float)Screen.width;
		
		// Ranges are tested in order and the first match wins; ratios in the gaps fall through to
		// AR_Unknown. Example: a 1080x1920 portrait screen gives 1.778 and hits the first branch.
		// 480x800 gives 1.667, which misses the 1.55 to 1.65 range and reaches the 5:3 branch. A
		// landscape screen gives a ratio below 1 and gets AR_Unknown.
		if (heightRadio > 1.77f && heightRadio < 1.8f)
		{
			return ScreenAspectRatio.AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576;
		}
		else if (heightRadio > 1.69f && heightRadio < 1.76f)
		{
			return ScreenAspectRatio.AR_16_9_1024x600;
		}
		else if (heightRadio > 1.55f && heightRadio < 1.65f)
		{
			return ScreenAspectRatio.AR_16_10_1920x1200;
		}
		else if (heightRadio >= 1.45f && heightRadio < 1.55f)
		{
			return ScreenAspectRatio.AR_3_2_480x320_960x640;
		}
		else if (heightRadio >= 1.31f && heightRadio < 1.4f)
		{
			return ScreenAspectRatio.AR_4_3_640x480_1024x768;
		}
		else if (heightRadio >= 1.24f && heightRadio < 1.29f)
		{
			return ScreenAspectRatio.AR_5_4_1280x1024;
		}
	    else if (heightRadio >= 1.6f && heightRadio < 1.7f)
		{
			return ScreenAspectRatio.AR_5_3_800x480;
		}
	    else 
		{
			return ScreenAspectRatio.AR_Unknown;
		}
	}
	 
	
	
	/// <summary>
	///  触发按钮功能
	/// </summary>
	public static void CallAnimationOnClickWihtUIButton(string buttonName)
	{
		GameObject buttonObj = GameObject.Find(buttonName);
		if( null != buttonObj )
		{
			UIButtonPlayAnimation script = buttonObj.GetComponent<UIButtonPlayAnimation>();

			//NGUI的播放动画
			if( null != script )
			{
				// SendMessage runs OnClick on every script on the button's GameObject, not only
				// UIButtonPlayAnimation. Nothing happens when the object or that component is
				// missing.
				script.SendMessage("OnClick");
			}
		}
	}

	/// <summary>
	/// 是否是IPAD机
	/// </summary>
	/// <returns><c>true</c>, if is ipad was deviced, <c>false</c> otherwise.</returns>
	public static bool DeviceIsiPad()
	{
		 // Fixed result, so callers always take the non-iPad path.
		 return false;
	}
 

	public static void GotoAllGameBySyvolinMe()
	{
	 
	}
	
 
	public static void SetOneLocalNotificationBy24hours()
	{
	}

}
