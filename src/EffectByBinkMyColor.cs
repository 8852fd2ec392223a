/*
 * Starts and stops the SyvolinEffectByBlinkColor effect on its own GameObject, optionally right at
 * Start. It tracks whether the effect is running, so a repeated start or stop does nothing.
 */
using UnityEngine;

public class EffectByBinkMyColor : MonoBehaviour {

    //加载后自动闪烁
    public bool blinkWithLoad = false;


    //我颜色是否已经改变
    private bool isBlinked = false;


    //定义颜色每步进度
    public float colorStepValue = 0.25f;  
    
    //颜色有alpha 透明度参与
    public float colorAlpha = 1;
    /// <summary>
    /// Name of the component whose color property is animated. While it is empty, StartBlinkMe does
    /// nothing and IsBlinked stays false.
    /// </summary>
    public string gameObjectClassName = string.Empty;


	// Use this for initialization
	void Start () {
	   
        if (blinkWithLoad)
        {
            StartBlinkMe();   
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //开启效果
    public void  StartBlinkMe()
    {
        if( isBlinked)
        {
            return;
        }

        
        if (gameObjectClassName != string.Empty )
        {

            SyvolinEffectByBlinkColor.SyvolinEffectAttachAndBlinkColorToObject(this.gameObject, colorStepValue, colorAlpha,gameObjectClassName);

            isBlinked = true;
        }


    }

    //停止效果
    public void  StopBlinkMe()
    {
        if (!isBlinked)
        {
            return;
        }

        // The restore flag is left at its default of true, so removal writes back the color saved
        // when the effect started.
        SyvolinEffectByBlinkColor.SyvolinEffectStopAndRemoveFromObject(this.gameObject);
      
        isBlinked = false;
    }
    
    //读取是否已经变色
    public bool  IsBlinked
    {
        get
        {
            return isBlinked;
        }
    }
}
