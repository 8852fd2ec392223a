/*
 * Shows a one-time tutorial overlay for a bottom-bar item. Each frame Update reloads the saved
 * s1–s4 markers and reads the static isItm flags written by BottomShopLogic. Once isAniminaOver is
 * true, it picks the first item, in order 1 to 4, whose flag is set and whose marker is not 5.
 * That branch sets up the dark backdrop, tip sprite, hand pointer and colliders for that item;
 * when isPast is set it stores 5 so the tip does not return. With no match, the pieces are hidden
 * or moved out of view.
 */
using UnityEngine;

/// <summary>
/// 点击获得所对应的道具说明
/// </summary>
public class BottonShowTeach : MonoBehaviour {
	/// <summary>
	/// 只给各个条件通过是为真
	/// </summary>
	public static bool isItm1;
	public static bool isItm2;
	public static bool isItm3;
	public static bool isItm4;
	/// <summary>
	/// Copies of the PlayerPrefs markers s1–s4, reloaded every frame; 5 means that item's tutorial
	/// is finished, and any other value (default 0) lets it show.
	/// </summary>
	private int Itm_sigle1;
	private int Itm_sigle2;
	private int Itm_sigle3;
	private int Itm_sigle4;
	/// <summary>
	/// 只给出现动画以后为真
	/// </summary>
	public static bool isAniminaOver = false;
	/// <summary>
	/// 前置的黑背景
	/// </summary>
	public GameObject BlackCollider_OBj;
	/// <summary>
	/// 后置的黑背景
	/// </summary>
	public UISprite Black_Obj;
	public GameObject Tips_Obj;
	public UILabel score;
	public GameObject HandMoveObj1;
	public GameObject HandMoveObj2;
	public GameObject HandMoveObj3;
	public GameObject HandMoveObj4;

	/// <summary>
	/// True通过上次退出动画退出当前场景
	/// </summary>
	public static bool isPast = false;
	public GameObject Colliders2;
	public GameObject Colliders3;
	public GameObject Colliders4;
	/// <summary>
	/// 保证提示对话框只出现一次
	/// </summary>
	private int tipCount1;
	private int tipCount2;
	private int tipCount3;
	private int tipCount4;
	/// <summary>
	/// Resets the static flags when this component wakes, since static fields keep their values
	/// across scene loads; Black_Obj is looked up by the name "Spritehei", replacing any Inspector
	/// value.
	/// </summary>
	void Awake () {
		isAniminaOver = false;
		Black_Obj = GameObject.Find ("Spritehei").GetComponent<UISprite>();
		isPast = false;
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		Itm_sigle1 = PlayerPrefs.GetInt("s1", 0);
		Itm_sigle2 = PlayerPrefs.GetInt("s2", 0);
		Itm_sigle3 = PlayerPrefs.GetInt("s3", 0);
		Itm_sigle4 = PlayerPrefs.GetInt("s4", 0);
		// The else-if order gives item 1 priority when several flags are true, and only one branch
		// runs per frame.
		if (BottonShowTeach.isItm1 && Itm_sigle1 != 5 && BottonShowTeach.isAniminaOver)//1
		{
			Black_Obj.spriteName="4";
			Tips_Obj.transform.FindChild("Sprite (tips)").GetComponent<UISprite>().spriteName = "Move_it_to_get_a_line_blast";
			Tips_Obj.gameObject.SetActive (true);
			// tipCount1 limits the ShowTipsDialogs animation to one play per component lifetime,
			// while the rest of the branch re-applies the layout every frame.
			if (tipCount1 == 0) {
				Animation anim = Tips_Obj.GetComponent<Animation>();
				anim.Play("ShowTipsDialogs");
				tipCount1 = 1;
			}
			// Brings the front blocker and the backdrop into view; the default branch parks them
			// far to the side instead of deactivating them.
			BlackCollider_OBj.transform.localPosition = new Vector3(-0.02751691f,-0.02833418f,0);
			Black_Obj.transform.localPosition = new Vector3(-1.8f,1,676);
			Black_Obj.transform.localScale = new Vector3(1153,2058,1);
			HandMoveObj1.gameObject.SetActive (true);
			HandMoveObj2.gameObject.SetActive (false);
			HandMoveObj3.gameObject.SetActive (false);
			HandMoveObj4.gameObject.SetActive (false);
			// Consumes isPast once: it stores 5 under s1 so the check above fails from the next
			// frame on, then clears the flag.
			if (isPast) {
				Itm_sigle1 = 5;
				PlayerPrefs.SetInt("s1", Itm_sigle1);
				isPast = false;
			}
		} else if (BottonShowTeach.isItm2 && Itm_sigle2 != 5 && BottonShowTeach.isAniminaOver)//2
		{
			// Only items 2–4 have collider sets; item 1's branch leaves them as they were.
			Colliders2.gameObject.SetActive(true);
			Colliders3.gameObject.SetActive(false);
			Colliders4.gameObject.SetActive(false);
			Black_Obj.spriteName="3";
			Tips_Obj.transform.FindChild("Sprite (tips)").GetComponent<UISprite>().spriteName = "Move_it_to_get_a_cross_blast";
			Tips_Obj.gameObject.SetActive (true);
			if (tipCount2 == 0) {
				Animation anim = Tips_Obj.GetComponent<Animation>();
				anim.Play("ShowTipsDialogs");
				tipCount2 = 1;
			}
			BlackCollider_OBj.transform.localPosition = new Vector3(-0.02751691f,-0.02833418f,0);
			Black_Obj.transform.localPosition = new Vector3(-1.8f,1,676);
			Black_Obj.transform.localScale = new Vector3(1153,2058,1);
			HandMoveObj1.gameObject.SetActive (false);
			HandMoveObj2.gameObject.SetActive (true);
			HandMoveObj3.gameObject.SetActive (false);
			HandMoveObj4.gameObject.SetActive (false);
			if (isPast) {
				Itm_sigle2 = 5;
				PlayerPrefs.SetInt("s2", Itm_sigle2);
				isPast = false;
			}
		} else if (BottonShowTeach.isItm3 && Itm_sigle3 != 5 && BottonShowTeach.isAniminaOver)//3
		{
			Colliders2.gameObject.SetActive(false);
			Colliders3.gameObject.SetActive(true);
			Colliders4.gameObject.SetActive(false);
			Black_Obj.spriteName="2";
			Tips_Obj.transform.FindChild("Sprite (tips)").GetComponent<UISprite>().spriteName = "Move_it_to_clear_lots_of_candy";
			Tips_Obj.gameObject.SetActive (true);
			if (tipCount3 == 0) {
				Animation anim = Tips_Obj.GetComponent<Animation>();
				anim.Play("ShowTipsDialogs");
				tipCount3 = 1;
			}
			BlackCollider_OBj.transform.localPosition = new Vector3(-0.02751691f,-0.02833418f,0);
			Black_Obj.transform.localPosition = new Vector3(-1.8f,1,676);
			Black_Obj.transform.localScale = new Vector3(1153,2058,1);
			HandMoveObj1.gameObject.SetActive (false);
			HandMoveObj2.gameObject.SetActive (false);
			HandMoveObj3.gameObject.SetActive (true);
			HandMoveObj4.gameObject.SetActive (false);
			if (isPast) {
				Itm_sigle3 = 5;
				PlayerPrefs.SetInt("s3", Itm_sigle3);
				isPast = false;
			}
		} else if (BottonShowTeach.isItm4 && Itm_sigle4 != 5 && BottonShowTeach.isAniminaOver)//4
		{
			Colliders2.gameObject.SetActive(false);
			Colliders3.gameObject.SetActive(false);
			Colliders4.gameObject.SetActive(true);
			Black_Obj.spriteName="1";
			Tips_Obj.transform.FindChild("Sprite (tips)").GetComponent<UISprite>().spriteName = "Move_it_to_get_two_line_blast";
			Tips_Obj.gameObject.SetActive (true);
			if (tipCount4 == 0) {
				Animation anim = Tips_Obj.GetComponent<Animation>();
				anim.Play("ShowTipsDialogs");
				tipCount4 = 1;
			}
			BlackCollider_OBj.transform.localPosition = new Vector3(-0.02751691f,-0.02833418f,0);
			Black_Obj.transform.localPosition = new Vector3(-1.8f,1,676);
			Black_Obj.transform.localScale = new Vector3(1153,2058,1);
			HandMoveObj1.gameObject.SetActive (false);
			HandMoveObj2.gameObject.SetActive (false);
			HandMoveObj3.gameObject.SetActive (false);
			HandMoveObj4.gameObject.SetActive (true);
			if (isPast) {
				Itm_sigle4 = 5;
				PlayerPrefs.SetInt("s4", Itm_sigle4);
				isPast = false;
			}
		} else 
		{
			Colliders2.gameObject.SetActive(false);
			Colliders3.gameObject.SetActive(false);
			Colliders4.gameObject.SetActive(false);
			HandMoveObj1.gameObject.SetActive (false);
			HandMoveObj2.gameObject.SetActive (false);
			HandMoveObj3.gameObject.SetActive (false);
			HandMoveObj4.gameObject.SetActive (false);
			// Moves the overlay pieces out of view rather than disabling them, so the item
			// branches can bring them back by position alone; Tips_Obj is raised to y 2500 and
			// stays active.
			BlackCollider_OBj.transform.localPosition = new Vector3(-111110.03f,-0.02833418f,0);
			Black_Obj.transform.localPosition = new Vector3(-11114.155f,-1.261846f,900.866f);
			Tips_Obj.transform.localPosition = new Vector3(0,2500,831);
		}
	}
}
