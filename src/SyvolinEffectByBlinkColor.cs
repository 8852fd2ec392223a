/*
 * Cycles a component's color around the hue wheel each frame by setting its color property through
 * reflection. The static helpers attach the effect to a GameObject at most once and call
 * StartEffect. StartEffect finds the named component, saves its current color and arms the cycle.
 * The helpers later stop the effect, optionally restore the saved color, and destroy the
 * component. Update runs the cycle only while it is armed and both the owner and the property were
 * found.
 */
using UnityEngine;
using System.Reflection;

public class SyvolinEffectByBlinkColor : MonoBehaviour
{
    private float red = 1;

    private float green = 0;

    private float blue = 0;
    private float mColorAlpha = 1f;
    private float stepColor = 0.45f;

	// Use this for initialization
	void Start ()
	{
	 
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isBlinkedColor && colorProperty != null && null != objColorOwner)
		{
			// Six phases each move one channel by stepColor per frame until it clamps at 0 or 1,
			// giving red, magenta, blue, cyan, green, yellow and back to red. Example with a step
			// of 0.45: blue goes to 0.45, then 0.9, then clamps at 1 on the third frame.
			switch (stepBlink)
			{
			case 0:
				blue += stepColor;
				if (blue > 1){
					blue = 1;
					stepBlink = 1;
				}
				break;
			case 1:
				red -= stepColor;
				if (red < 0) {
					red = 0;
					stepBlink = 2;
				}
				break;
			case 2:
				green += stepColor;
				if (green > 1) {
					green = 1;
					stepBlink = 3;
				}
				break;
			case 3:
				blue -= stepColor;
				if (blue < 0) {
					blue = 0;
					stepBlink = 4;
				}
				break;
			case 4:
				red += stepColor;
				if (red > 1) {
					red = 1;
					stepBlink = 5;
				}
				break;
			case 5:
				green -= stepColor;
				if (green < 0) {
					green = 0;
					stepBlink = 0;
				}
				break;
			default:
				break;
			}
			// 反射机制
			colorProperty.SetValue(objColorOwner, new Color(red, green, blue, mColorAlpha), null);
		}
	}
	
	/// <summary>
	/// Component named by colorClassName in StartEffect; its public color property is read and
	/// written through colorProperty.
	/// </summary>
	private Component objColorOwner;
	
	//定义一个属性给颜色
	private PropertyInfo colorProperty;
	
	//备份一下原色即化前颜色
	private Color backBaseColor;
	
	private bool isBlinkedColor;
	public bool IsColorBlinked { get { return isBlinkedColor; } }
	
	//颜色闪烁顺序
	private int stepBlink;
	
	
	//colorstep 表示渐变颜色的快慢
	public static void SyvolinEffectAttachAndBlinkColorToObject(GameObject gobj,
	                                                         float colorStep,
	                                                         string colorClassName)
	{
		 //空判定啊
		if (null == gobj) {
			return;
		}
		
		// This check makes attaching idempotent: a GameObject that already has the effect keeps
		// it, with its current step and alpha unchanged.
		if (null != gobj.GetComponent("SyvolinEffectByBlinkColor")) {
			return;
		}
		gobj.AddComponent("SyvolinEffectByBlinkColor");
		SyvolinEffectByBlinkColor scr = gobj.GetComponent<SyvolinEffectByBlinkColor>();
		scr.StartEffect(colorStep, colorClassName);
	}

	//增加设置颜色透明度
	public static void SyvolinEffectAttachAndBlinkColorToObject(GameObject gobj,
		                                                         float colorStep,
		                                                         float colorAlpha,
		                                                         string colorClassName)
	{
		//空判定啊
		if (null == gobj) {
			return;
		}
		
		if (null != gobj.GetComponent("SyvolinEffectByBlinkColor")) {
			return;
		}
		gobj.AddComponent("SyvolinEffectByBlinkColor");
		SyvolinEffectByBlinkColor scr = gobj.GetComponent<SyvolinEffectByBlinkColor>();
		scr.StartEffect(colorStep, colorAlpha, colorClassName);
	}
	
	/// <summary>
	/// Stops the effect before destroying it so the saved color can be restored while the component
	/// still exists. DestroyImmediate removes it within the same frame, so a new attach can follow
	/// at once.
	/// </summary>
	public static void SyvolinEffectStopAndRemoveFromObject(GameObject gobj, bool needToRestoreOldColor = true)
	{
		  
		if(null == gobj)  
		{
			return;	
		}	
		SyvolinEffectByBlinkColor scr = gobj.GetComponent<SyvolinEffectByBlinkColor>();
		
		if( null != scr){
			scr.StopEffect(needToRestoreOldColor);
			DestroyImmediate(scr);
		}
		
	}	
	
	public  static bool SyvolinEffectIsColorBlinkedWithObject(GameObject gobj)
	{
		if(null == gobj) 
		{
			return false;
		}
		
		SyvolinEffectByBlinkColor scr = gobj.GetComponent<SyvolinEffectByBlinkColor>();
		if( null != scr){
			return scr.IsColorBlinked;
		}
		return false;
	}
	
	
	
	/// <summary>
	/// The two-argument start keeps mColorAlpha at its default of 1. If colorClassName matches no
	/// component, objColorOwner stays null and the GetType call below throws.
	/// </summary>
	public void  StartEffect(float step, string colorClassName)
	{
		if(isBlinkedColor) 
		{
			return;	
		}	
		
		objColorOwner = gameObject.GetComponent(colorClassName);
		
		colorProperty = objColorOwner.GetType().GetProperty("color");
		
		// This saved color is what StopEffect writes back when asked to restore.
		backBaseColor = (Color)colorProperty.GetValue(objColorOwner, null);
		
		stepColor = step;
		//开始颜色就改变了
		isBlinkedColor = true;
	}

	//透明闪烁
	public void  StartEffect(float step, float alpha, string colorClassName)
	{
		if(isBlinkedColor) 
		{
			return;	
		}	
		// Alpha stays fixed through the whole cycle; only red, green and blue change.
		mColorAlpha = alpha;
		objColorOwner = gameObject.GetComponent(colorClassName);
		
		colorProperty = objColorOwner.GetType().GetProperty("color");
		
		backBaseColor = (Color)colorProperty.GetValue(objColorOwner, null);
		
		stepColor = step;
		//开始颜色就改变了
		isBlinkedColor = true;
	}
	
	/// <summary>
	/// Clears the armed flag first so that Update stops writing. The channel values and the phase
	/// are left as they are.
	/// </summary>
	public void StopEffect(bool needToRestoreOldColor)
	{
		if(!isBlinkedColor)
		{
			return;
		}
		
		isBlinkedColor= false;
		if(needToRestoreOldColor && null!=colorProperty)
		{
			colorProperty.SetValue(objColorOwner, backBaseColor, null);
		
		}
		
	}
	
	
	
}
