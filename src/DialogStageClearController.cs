/*
 * Stage-clear dialog kept as a singleton. Awake caches the score label, three star sprites and the
 * button group; each enabling shows the total score, adds 10 coins, sets the star sprites, starts
 * staggered coin sounds and hides the buttons. OnDialogAnimationStop later plays the score and
 * clear sounds and brings the buttons back, and disabling hides them again. Start sets the volume
 * to 0 when isMuted is nonzero.
 */
using UnityEngine;
using System.Collections;

public class DialogStageClearController : MonoBehaviour {
	private static DialogStageClearController instance = null;

	public AudioClip audioClipStageClear;
	public AudioClip audioClipGotScore;
	private UILabel labScore;
	private UILabel labCoins;
	private UISprite firstStar;
	private UISprite secondStar;
	private UISprite thirdStar;
	private GameObject goButtons;
	private int intTimeRate;
	private float shadeAlpha;
	public float volume = 1.0f;
	public float pitch = 1.0f;
	private CoinDbo dbo = new CoinDbo();

	/// <summary>
	/// Plays on the AudioSource of this GameObject through the legacy audio property; a volume of 0
	/// keeps the call silent.
	/// </summary>
	public void PlayEffectByGotScore(){
		audio.PlayOneShot (audioClipGotScore, volume);
	}
	public void PlayEffectByStageClear(){
		audio.PlayOneShot (audioClipStageClear, volume);
	}

	public static DialogStageClearController Instance {
		get {
			return instance;
		}
	}



	// Use this for initialization
	void Awake () {
		if (instance != null && instance != this) {
			// Removes only this duplicate component; the GameObject stays.
			Destroy (this);
			return;
		}
		instance = this;

		// FindChild returns null for a missing child, so a renamed DialogBox, StageClear or
		// TotalStarNumber makes this line throw.
		labScore = this.gameObject.transform.FindChild ("DialogBox").transform.FindChild ("StageClear").transform.FindChild ("TotalStarNumber").GetComponent<UILabel>();
		// GameObject.Find searches only active objects by name, so these must be active and
		// uniquely named when Awake runs.
		firstStar = GameObject.Find("Grade-Left").GetComponent<UISprite>();
		secondStar = GameObject.Find("Grade-Center").GetComponent<UISprite>();
		thirdStar = GameObject.Find("Grade-Right").GetComponent<UISprite>();
		goButtons = GameObject.Find("Group-StageClear-Buttons");
	}
	
	void Start () {
		if(PlayerPrefs.GetInt("isMuted") == 0) {
			volume = 1.0f;
		}
		else {
			volume = 0.0f;
		}
	}
	void Update () {
	}

	void OnDisable() {
		SetButtonEnable (false);
	}

	void OnEnable() {
		// Returns before any reward when UserDataController has no instance, so no coins are added
		// and the stars stay unchanged.
		if (null == UserDataController.Instance) return;
		labScore.text = LoadingController.gameStatus.totalScore.ToString();

		dbo.AddCoin (10);
		SetGameStar ();
		SetButtonEnable (false);
	}

	public void SetGameStar(){
		// Stars fill from the right: 1 lights only the right sprite, 2 the center and right;
		// values outside 0 to 3 keep the previous sprites.
		switch(LoadingController.gameStatus.stars){
		case 0:
			firstStar.spriteName = "tips_star_no_left";
			secondStar.spriteName = "tips_star_no_center";
			thirdStar.spriteName = "tips_star_no_right";
			break;
		case 1:
			firstStar.spriteName = "tips_star_no_left";
			secondStar.spriteName = "tips_star_no_center";
			thirdStar.spriteName = "tips_star_yes_right";
			break;
		case 2:
			firstStar.spriteName = "tips_star_no_left";
			secondStar.spriteName = "tips_star_yes_center";
			thirdStar.spriteName = "tips_star_yes_right";
			break;
		case 3:
			firstStar.spriteName = "tips_star_yes_left";
			secondStar.spriteName = "tips_star_yes_center";
			thirdStar.spriteName = "tips_star_yes_right";
			break;
		}
		StartCoroutine (soundStar());
	}
	IEnumerator soundStar() {
		// The waits accumulate, so the three coin sounds play at 0.6, 1.3 and 2.1 seconds after
		// the stars are set.
		yield return new WaitForSeconds (0.6f);
		BunTableController.Instance.PlayCoins();
		yield return new WaitForSeconds (0.7f);
		BunTableController.Instance.PlayCoins1();
		yield return new WaitForSeconds (0.8f);
		BunTableController.Instance.PlayCoins2();
	}
	/// <summary>
	/// Spawns a ring and an explosion prefab from Resources at the first, second and third star in
	/// turn, one pair per star earned; with 3 stars the pairs appear at 1.55, 2.15 and 3.0 seconds.
	/// </summary>
	IEnumerator StarEffect() {
		if (LoadingController.gameStatus.stars == 1) {
			yield return new WaitForSeconds (1.55f);
			// Resources.Load returns null if the asset is missing, and Instantiate then throws.
			GameObject prefab1 = (GameObject)Resources.Load ("ring 19");
			GameObject efA1 = Instantiate (prefab1);
			efA1.transform.position = firstStar.transform.position;
			efA1.SetActive (true);
			
			GameObject prefab2 = (GameObject)Resources.Load ("Explosion 15");
			GameObject efA2 = Instantiate (prefab2);
			efA2.transform.position = firstStar.transform.position;
			efA2.SetActive (true);
		} else if (LoadingController.gameStatus.stars == 2) {
			yield return new WaitForSeconds (1.55f);
			GameObject prefab1 = (GameObject)Resources.Load ("ring 19");
			GameObject efA1 = Instantiate (prefab1);
			efA1.transform.position = firstStar.transform.position;
			efA1.SetActive (true);
			
			GameObject prefab2 = (GameObject)Resources.Load ("Explosion 15");
			GameObject efA2 = Instantiate (prefab2);
			efA2.transform.position = firstStar.transform.position;
			efA2.SetActive (true);
			
			yield return new WaitForSeconds (0.55f);
			GameObject prefab3 = (GameObject)Resources.Load ("ring 19");
			GameObject efA3 = Instantiate (prefab3);
			efA3.transform.position = secondStar.transform.position;
			efA3.SetActive (true);
			
			GameObject prefab4 = (GameObject)Resources.Load ("Explosion 15");
			GameObject efA4 = Instantiate (prefab4);
			efA4.transform.position = secondStar.transform.position;
			efA4.SetActive (true);
		} else if (LoadingController.gameStatus.stars == 3) {
			yield return new WaitForSeconds (1.55f);
			GameObject prefab1 = (GameObject)Resources.Load ("ring 19");
			GameObject efA1 = Instantiate (prefab1);
			efA1.transform.position = firstStar.transform.position;
			efA1.SetActive (true);
			
			GameObject prefab2 = (GameObject)Resources.Load ("Explosion 15");
			GameObject efA2 = Instantiate (prefab2);
			efA2.transform.position = firstStar.transform.position;
			efA2.SetActive (true);
			
			yield return new WaitForSeconds (0.6f);
			GameObject prefab3 = (GameObject)Resources.Load ("ring 19");
			GameObject efA3 = Instantiate (prefab3);
			efA3.transform.position = secondStar.transform.position;
			efA3.SetActive (true);
			
			GameObject prefab4 = (GameObject)Resources.Load ("Explosion 15");
			GameObject efA4 = Instantiate (prefab4);
			efA4.transform.position = secondStar.transform.position;
			efA4.SetActive (true);
			
			yield return new WaitForSeconds (0.85f);
			GameObject prefab5 = (GameObject)Resources.Load ("ring 19");
			GameObject efA5 = Instantiate (prefab5);
			efA5.transform.position = thirdStar.transform.position;
			efA5.SetActive (true);
			
			GameObject prefab6 = (GameObject)Resources.Load ("Explosion 15");
			GameObject efA6 = Instantiate (prefab6);
			efA6.transform.position = thirdStar.transform.position;
			efA6.SetActive (true);
		}
	}
	private void SetButtonEnable(bool isEnabled = true)
	{
		if (null != goButtons) {
			if(!isEnabled)
			{
				// Hides the buttons by pushing them to z -8310 instead of deactivating them; the
				// null check covers a missing button group.
				goButtons.transform.localPosition = new Vector3(0, 0, -8310);
			}else{

				goButtons.transform.localPosition = Vector3.zero;
			}


		}
	}
	public void OnDialogAnimationStop()
	{
		StartCoroutine(PreLoadButtonsToShow());
	}
	IEnumerator PreLoadButtonsToShow() {
		float timeWait = 0.4567f;
		float timeAni = 0.2345f;




		// Both got-score sounds start in the same frame, then the buttons appear and the clear
		// sound plays; the final wait only delays the end of the coroutine.
		PlayEffectByGotScore();
		PlayEffectByGotScore();

		
		SetButtonEnable();
		
		PlayEffectByStageClear();
		
		yield return new WaitForSeconds(1.2345f);
	}
}
