/*
 * Grants a login-streak reward when the dialog starts: a positive streak plays the show animation,
 * days 1 to 4 reveal a marker and add 5 coins per day (day 3 adds 15), and day 5 swaps the box
 * sprite.
 */
using UnityEngine;

public class DialogDailyRewardScript : MonoBehaviour {

	public UISprite[] sures;
	public UISprite box;
	private CoinDbo dbo = new CoinDbo();

	// Use this for initialization
	void Awake () {
	}
	
	void Start () {
		int comboDays = dbo.ComboDays();
		if (comboDays > 0) {
			gameObject.GetComponent<Animation>().Play("ShowDialogs");
			switch (comboDays) {
			case 1:
				sures[0].gameObject.SetActive(true);
				dbo.AddCoin(5);
				break;

			case 2:
				sures[1].gameObject.SetActive(true);
				dbo.AddCoin(10);
				break;

			case 3:
				sures[2].gameObject.SetActive(true);
				dbo.AddCoin(15);
				break;

			case 4:
				sures[3].gameObject.SetActive(true);
				dbo.AddCoin(20);
				break;

			case 5:
				box.spriteName = "day5_bg2";
				// Integer Random.Range excludes its upper bound, so this adds 0 to 49 coins.
				dbo.AddCoin(Random.Range(0,50));
				break;
			
			default:
				break;
			}

		}
	}

	// Update is called once per frame
	void Update () {
	}
}
