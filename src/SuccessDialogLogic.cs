using UnityEngine;

public class SuccessDialogLogic : MonoBehaviour
{

	public GameObject starLabel;
	public GameObject starText;
	public GameObject coinLabel;
	public GameObject coinText;
	public GameObject highscoreLable;
	public GameObject highscoreText;
	public GameObject google;
	public GameObject firstBtn;
	public GameObject secondBtn;
	public GameObject thirdBtn;

	void Awake ()
	{

	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
