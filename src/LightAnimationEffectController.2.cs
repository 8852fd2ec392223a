/*
 * Fades a Light around the colour wheel by raising or lowering one channel per phase in Update,
 * advancing stepColor every frame. The six phases in stepBlink return to pure red after green
 * falls to zero. StartBlink and StopBlink toggle the cycle, and StartBlink ignores calls while it
 * is already running.
 */
using UnityEngine;

public class LightAnimationEffectController : MonoBehaviour
{
	private bool isBlinked;
	private int stepBlink;
	public float stepColor = 0.45f;
	private float red = 1.0f;
	private float blue = 0.0f;
	private float green = 0.0f;
	
	private Light myLight;
	
	
	void Start ()
	{
		isBlinked = false;
		stepBlink = 0;
		
		// Clearing isBlinked first lets StartBlink reset the colour. It runs before the Light is
		// fetched, which is fine because Update skips the colour write while myLight is null.
		StartBlink();
		myLight = gameObject.GetComponent<Light>();
	}
	
	
	void Update ()
	{
		if( isBlinked ){
			switch( stepBlink )
			{
			case 0:
			    blue += stepColor;
				if( blue > 1.0f)
				{
					blue = 1.0f;
					stepBlink = 1;
				}
			    break;
			case 1:
			    red -= stepColor;
				if( red < 0 )
				{
					red = 0.0f;
					stepBlink = 2;
				}
			    break;
			case 2:
			    green += stepColor;
				if( green > 1.0f )
				{
					green = 1.0f;
					stepBlink = 3;
				}
			    break;
			case 3:
			    blue -= stepColor;
				if( blue < 0 )
				{
					blue = 0.0f;
					stepBlink = 4;
				}
			    break;
			case 4:
			    red += stepColor;
				if( red > 1.0f)
				{
					red = 1.0f;
					stepBlink = 5;
				}
			    break;
			case 5:
			    green -= stepColor;
				if( green < 0 )
				{
					green = 0.0f;
					stepBlink = 0;
				}
			    break;
		    }
			
	    	
			if(null != myLight)
			{
				myLight.color = new Color(red, green, blue);
			}
		}
	}
	
	public void StartBlink()
	{
		if(isBlinked)
		{
			return;
		}
		
		red = 1.0f;
		blue = 0.0f;
		green = 0.0f;
		stepBlink = 0;
		isBlinked = true;
	}
	
	public void StopBlink()
	{
		if(!isBlinked)
		{
			return;
		}
		
		isBlinked = false;
	}
}
