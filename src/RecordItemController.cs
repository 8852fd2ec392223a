/*
 * Fills one leaderboard row. Awake caches four child labels by name, and SetInfo writes the rank,
 * player name, score and date into them.
 */
using UnityEngine;

public class RecordItemController : MonoBehaviour {

    private UILabel labNo;
    private UILabel labName;
    private UILabel labScoreLevel;
    private UILabel labDate;

    private void Awake() {
        labNo = gameObject.transform.FindChild("Label-Item-No").GetComponent<UILabel>();
        labName = gameObject.transform.FindChild("Label-Item-Name").GetComponent<UILabel>();
        labScoreLevel = gameObject.transform.FindChild("Label-Item-ScoreLevel").GetComponent<UILabel>();
        labDate = gameObject.transform.FindChild("Label-Item-Date").GetComponent<UILabel>();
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
    /// Any label that is still null is looked up here, so SetInfo works even when it is called
    /// before this object's Awake has run, for example on an object that has not been activated
    /// yet. Rank 3 shows as "3.", and the date takes two lines, with the short date above the short
    /// time.
    /// </summary>
    public void SetInfo(int rank, string uname, ulong score, System.DateTime date) {
        if (null == labNo) labNo = gameObject.transform.FindChild("Label-Item-No").GetComponent<UILabel>();
        if (null == labName) labName = gameObject.transform.FindChild("Label-Item-Name").GetComponent<UILabel>();
        if (null == labScoreLevel) labScoreLevel = gameObject.transform.FindChild("Label-Item-ScoreLevel").GetComponent<UILabel>();
        if (null == labDate) labDate = gameObject.transform.FindChild("Label-Item-Date").GetComponent<UILabel>();
        labNo.text = rank.ToString() + ".";
        labName.text = uname;
        labScoreLevel.text = score.ToString();
        labDate.text = date.ToShortDateString() + "\n" + date.ToShortTimeString();
    }
}
