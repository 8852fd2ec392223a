using UnityEngine;

public class FpsNGUI : MonoBehaviour {

    
    public float updateInterval = 0.5F;
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeLeft; // Left time for current interval

    void Awake()
    {
        Application.targetFrameRate = 60;
    }
	// Use this for initialization
	void Start () {
        timeLeft = updateInterval;  
	}
	
	// Update is called once per frame
	void Update () {
	  // a paused frame (time scale 0) has no length to count
	  if( Time.deltaTime <= 0 ) return;
	  timeLeft -= Time.deltaTime;
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeLeft <= 0.0 )
		{
			// display two fractional digits (f2 format)
            this.gameObject.GetComponent<UILabel>().text = "" + (accum / frames).ToString("f2");
            timeLeft = updateInterval;
            accum = 0.0F;
            frames = 0;
		
		}
	  
	}
}
