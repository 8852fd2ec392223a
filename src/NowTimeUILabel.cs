using UnityEngine;

public class NowTimeUILabel : MonoBehaviour
{
 	private UILabel myLabel;
 	
	// Use this for initialization
	void Start ()
	{
		myLabel=this.gameObject.GetComponent<UILabel>();
			InvokeRepeating("UpdateNowTime", 0F,0.25f);
	}
	
  	void UpdateNowTime()
	{
	 	 
			myLabel.text= System.DateTime.Now.ToString("HH:mm:ss");
	}
	
	// Update is called once per frame
	void Update ()
	{
	 
	}

	
}
