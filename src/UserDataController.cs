/*
 * Drives the in-game HUD through a single component instance. Start looks up labels and sprites by
 * object name, so these objects must exist and be active when it runs. Each frame, Update reads
 * the first game target from LoadingController and switches the target icons and caption sprites
 * to match its effect. In timed mode it also counts the remaining time down, then writes the
 * level, the remaining moves or time, and the score. BeginNewGame resets the counters and starts
 * the target-bar animation that TargetBarPositionStatus waits for.
 */
using UnityEngine;
using System.Collections;
using System;

public class UserDataController : MonoBehaviour
{
	// label to show the current level
	private UILabel lblLevel;
	// label to show the remain move
	private UILabel lblMove;
	// label to show the current score
	public UILabel lblScore;
	// label to show target
	private UILabel lblTarget;
	// label to target score
	private UILabel lblScoreNumber1;
	// label to target score
	private UILabel lblScoreNumber2;
	// label to target score
	private UILabel lblScoreNumber3;
	// sprit to target image
	private UISprite spTarget1;
	// sprit to target image
	private UISprite spTarget2;
	// sprit to target image
	private UISprite spTarget3;
	// sprit to target image
	private UISprite spTargetType;
	public UISprite spScoreText;
	public UISprite spCageText;
	public UISprite spColorText;
	public UISprite spCounterText;
	public UISprite spPetText;
	public UISprite spGuidText;
	
	/// <summary>
	/// Seconds elapsed in a timed game. Only BeginNewGame resets it, so it carries over unless that
	/// is called.
	/// </summary>
	private float timeRest = 0f;
	
	// controller instance
	private static UserDataController instance;
	public static UserDataController Instance
	{
		get { return instance; }
	}
	
	void Awake()
	{
		// A second instance removes only this component, not its GameObject, and the first
		// instance stays in place.
		if (instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		instance = this;
	}

	void Start()
	{
		lblLevel = GameObject.Find("Label_Level").GetComponent<UILabel>();
		lblMove = GameObject.Find("Label_Type").GetComponent<UILabel>();
		lblScore = GameObject.Find("Label_Score").GetComponent<UILabel>();
		lblTarget = GameObject.Find("Label_Target").GetComponent<UILabel>();
		lblScoreNumber1 = GameObject.Find("Label_score_number1").GetComponent<UILabel>();
		lblScoreNumber2 = GameObject.Find("Label_score_number2").GetComponent<UILabel>();
		lblScoreNumber3 = GameObject.Find("Label_score_number3").GetComponent<UILabel>();
		spTargetType = GameObject.Find("Sprit_type").GetComponent<UISprite>();
		spTarget1 = GameObject.Find("Sprit_target1").GetComponent<UISprite>();
		spTarget2 = GameObject.Find("Sprit_target2").GetComponent<UISprite>();
		spTarget3 = GameObject.Find("Sprit_target3").GetComponent<UISprite>();
		spScoreText = GameObject.Find("Sprit_text_score").GetComponent<UISprite>();
		spGuidText = GameObject.Find("Sprit_text_guid").GetComponent<UISprite>();
		spPetText = GameObject.Find("Sprit_text_pet").GetComponent<UISprite>();
	}
	
	void Update()
	{
		
		string number = string.Empty;
		string number2 = string.Empty;
		// Only the first target in the list drives the display. An empty list makes this index
		// throw.
		TargetValue value = (TargetValue)LoadingController.gameTarget.List[0];
		
		// Score targets show the bare total; Back and Pet targets below show "Rest/Total", for
		// example 3/10.
		if (value.Effect == BunEffect.Score)
        {
			spColorText.enabled = false;
			spGuidText.enabled = false;
			spCageText.enabled = false;
			spCounterText.enabled = false;
			spPetText.enabled = false;
			spScoreText.enabled = true;
			
			spTargetType.spriteName = "tips_star_yes_center";
			spTarget1.spriteName = "tips_star_yes_center";
			spTarget1.enabled = true;
			spTarget2.enabled = false;
			spTarget3.enabled = false;
			lblScoreNumber1.text = value.Total.ToString();
			lblScoreNumber1.enabled = true;
			lblScoreNumber2.enabled = false;
			lblScoreNumber3.enabled = false;
			number = value.Total.ToString();
		}
		
		// A target whose effect is none of the three leaves the icons as they were, and the target
		// text is left empty.
		if (value.Effect == BunEffect.Back)
        {
			spColorText.enabled = false;
			spCageText.enabled = false;
			spGuidText.enabled = false;
			spScoreText.enabled = false;
			spCounterText.enabled = false;
			spPetText.enabled = true;
			
			spTargetType.spriteName = "bun_back_yellow";
			spTarget1.enabled = false;
			spTarget2.spriteName = "bun_back_yellow";
			spTarget2.enabled = true;
			spTarget3.enabled = false;
			
			lblScoreNumber1.enabled = false;
			lblScoreNumber2.text = value.Total.ToString();
			lblScoreNumber2.enabled = true;
			lblScoreNumber3.enabled = false;
			if (value.Type == BunType.Other)
            {
				number += value.Rest.ToString() + "/" + value.Total.ToString();
			}
			else
            {
				number += value.Rest.ToString() + "/" + value.Total.ToString();
			}
			
		}
		
		if (value.Effect == BunEffect.Pet)
        {
			spColorText.enabled = false;
			spCageText.enabled = false;
			spGuidText.enabled = true;
			spScoreText.enabled = false;
			spCounterText.enabled = false;
			spPetText.enabled = false;
			
			spTargetType.spriteName = "Pet_3";
			spTarget1.enabled = false;
			spTarget2.enabled = false;
			spTarget3.spriteName = "Pet_3";
			spTarget3.enabled = true;
			
			lblScoreNumber1.enabled = false;
			lblScoreNumber2.enabled = false;
			lblScoreNumber3.text = value.Total.ToString();
			lblScoreNumber3.enabled = true;
			if (value.Type == BunType.Other)
            {
				number += value.Rest.ToString() + "/" + value.Total.ToString();
			}
			else
            {
				number += value.Rest.ToString() + "/" + value.Total.ToString();
			}
		}
		
		// The background is looked up by name on every frame.
		UISprite spriteType = GameObject.Find("Background_Type").GetComponent<UISprite>();
		if (LoadingController.gameTarget.Set == TargetSet.Move)
        {
			spriteType.spriteName = "target_moves";
		}
		else
        {
			spriteType.spriteName = "target_times";
			if (LoadingController.gameTarget.Rest > 0
				&& LoadingController.gameStatus.playStatus == PlayStatus.Play)
            {
				timeRest += Time.deltaTime;
				// Elapsed time is truncated to whole seconds. With Total 60 and timeRest 12.7,
				// Rest becomes 48. Counting stops once Rest reaches 0 or play leaves Play status.
				LoadingController.gameTarget.Rest = LoadingController.gameTarget.Total - (int)timeRest;
			}
		}
		
		lblTarget.text = number;
		
		// currentLevel is shown one higher, so level 0 displays as 1.
		lblLevel.text = (LoadingController.gameStatus.currentLevel + 1).ToString();
		lblMove.text = LoadingController.gameTarget.Rest.ToString();
		lblScore.text = LoadingController.gameStatus.totalScore.ToString();
	}
	
	private IEnumerator DiminishGameObject(GameObject go, float normalScale, float minScale, float duration)
	{
		go.transform.localScale = new Vector3(normalScale, normalScale, 1);
		
		// Shrinks over the first two thirds of the duration and restores over the last third. With
		// a duration of 0.9 that is 0.6 s to shrink and 0.3 s back.
		iTween.ScaleTo(go, new Vector3(minScale, minScale, 1), duration*2/3);
		yield return new WaitForSeconds(duration*2/3);
		iTween.ScaleTo(go, new Vector3(normalScale, normalScale, 1), duration*1/3);
	}
	
	private IEnumerator ExpansionGameObject(GameObject go, float normalScale, float maxScale, float duration)
	{
		go.transform.localScale = new Vector3(normalScale, normalScale, 1);
		
		// Expansion uses the opposite split: it grows over one third and returns over two thirds.
		iTween.ScaleTo(go, new Vector3(maxScale, maxScale, 1), duration*1/3);
		yield return new WaitForSeconds(duration*1/3);
		iTween.ScaleTo(go, new Vector3(normalScale, normalScale, 1), duration*2/3);
	}
	
	public void BeginNewGame()
	{
		// set star to 0
		LoadingController.gameStatus.stars = 0;
		
		// begin new game
		LoadingController.gameStatus.totalScore = 0;
		// The timer is cleared here so a timed game starts counting from its full total.
		timeRest = 0f;
		LoadingController.gameStatus.playStatus = PlayStatus.Play;
	    StartCoroutine(StartGameState());
		GameObject gobj=GameObject.Find("Panel-Target").gameObject;
		Animation animation = gobj.GetComponent<Animation>();
		// TargetBarPositionStatus polls this animation and finishes start-up once it stops
		// playing.
		animation.Play("ShowTargetBar");
	}
	
	public IEnumerator StartGameState()
	{
		yield return new WaitForSeconds (0.2f);
		
		yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(0.4f);
		// The board animation starts 1.1 s after the call, and the upward move follows a further
		// 1.1 s later.
		BunTableController.Instance.PlayTargetboard();

        yield return new WaitForSeconds(0.2f);

		yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(0.4f);
        BunTableController.Instance.PlayTargetboardUp();

	}
	
	public IEnumerator StartNewGameState()
	{
        yield return new WaitForSeconds(2.5f);
		// Switches to Play after a fixed 2.5 s delay, with no check of the current status.
		LoadingController.gameStatus.playStatus = PlayStatus.Play;
	}
	
	public void SaveGameStar()
	{
		LevelsStore levelStore = new LevelsStore();
		// A new LevelsStore is created on each call to save the stars.
		levelStore.SaveGameStar();
    }
	
	public void UpdateScoreInfo()
	{
		// Refreshes the score label straight away instead of waiting for the next Update.
		lblScore.text = LoadingController.gameStatus.totalScore.ToString();
	}
}
