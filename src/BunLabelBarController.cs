/*
 * Spawns pooled floating score labels on the UI layer and refreshes score info once each label
 * finishes animating. The first instance to wake becomes the static Instance; later duplicates
 * destroy their own component.
 */
using UnityEngine;
using System.Collections;

public class BunLabelBarController : MonoBehaviour
{
	public GameObject labelFontWithScore;
	public GameObject petPrefab;
	public GameObject petTarget;
	
	private GameObjectPool				poolLabelScore;
	private GameObjectPool				poolPet;
	private UIAnchor					myAnchor;

	private static BunLabelBarController instance = null;

	public static BunLabelBarController Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake ()
	{
		// Singleton
		if( instance != null && instance != this ) 
		{
			Destroy(this);
			return;
		} 
		else 
		{
			instance = this;
		}

		// The pools are built in Awake, so AddScoreLabel must not run before this object has
		// woken.
		poolPet = new GameObjectPool (petPrefab, 5);

		poolLabelScore = new GameObjectPool(labelFontWithScore, 32);
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// pos is taken as a screen position, converted through the parent UIAnchor's camera at depth
	/// 831, then offset by 89,46 in local space. A doubled score shows half plus a multiplier: a
	/// score of 40 gives "+20X2".
	/// </summary>
	public void AddScoreLabel (Vector3 pos, int score, int comboCount, bool isDoubled)
	{
		// spawn a label as Label
		// pos LocalPosition -> ScreenPosition -> UIWorldPosition
		GameObject goLabel = poolLabelScore.Spawn ( pos, Quaternion.identity );
		if ( null == goLabel ) {
			return;
		}
		
		// Set attribute;
		if ( null == myAnchor ) {
			myAnchor = gameObject.transform.parent.GetComponent<UIAnchor>();
		}
		
		Vector3 posWorld = myAnchor.uiCamera.ScreenToWorldPoint( 
			new Vector3( pos.x, pos.y, 831f ) 
			);
		
		goLabel.transform.parent = gameObject.transform;
		goLabel.transform.localPosition = new Vector3 ( posWorld.x+89 , posWorld.y+46 , gameObject.transform.position.z ) ;
		goLabel.transform.localRotation = Quaternion.identity; 
		goLabel.gameObject.transform.localScale = new Vector3 ( 25f , 25f , 1 );
		
		UILabel uiLabel = goLabel.GetComponent<UILabel>();
		if ( isDoubled ) {
			uiLabel.text = "+" + ( score / 2 ) + "X2" ;
		} else {
		uiLabel.text = "+" + score;
		}
		
		Vector3 poslabel = goLabel.transform.localPosition;
		
		// with animation
		goLabel.Init();
		iTween.Stop ( goLabel.gameObject );
		
		float duration = 0.5f;
		float delay = 0.6f;
		
		goLabel.PunchScale( 
			new Vector3( 32, 32, 1f ), duration, 0f );

		goLabel.GetComponent<NGUIFadeTween>().FadeToTween (0f,delay ,duration);

		// The label is destroyed after 0.5 + 0.6 + 0.2 = 1.3 s, and UserDataController then
		// refreshes score info, so each label triggers one refresh.
		StartCoroutine ( DestroyLabel ( goLabel.gameObject , duration + delay + 0.2f ) );
	}
	
	private IEnumerator DestroyLabel ( GameObject go, float delay ) {
		yield return new WaitForSeconds ( delay );
		DestroyImmediate ( go );

		// 统一加入金额到角色动画特效停止得以后加分比较疏
		UserDataController.Instance.UpdateScoreInfo ();
	}

	public void PetFlyToTarget(Vector3 startPos){
		print ("1111111111111111");
	}

}
