/*
 * Cycles this object's Light through red, magenta, blue, cyan, green and yellow, moving one RGB
 * channel per phase by stepColor each frame. stepBlink holds the phase and isBlinked gates it.
 * StartBlink resets to pure red and phase 0 only when not already running, and StopBlink leaves
 * the last colour in place.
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
	
	// Use this for initialization
	void Start ()
	{
		isBlinked = false;
		stepBlink = 0;
		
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
				// Steps are per frame, not per second: with 0.45, blue goes 0.45, 0.9, then 1.35,
				// which is clamped to 1.0. Each phase therefore lasts three frames and a full
				// cycle eighteen.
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
