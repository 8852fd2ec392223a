/*
 * Runs a leaderboard panel with three mode tabs. Awake finds the subtitle label and the three tab
 * buttons by child name, and Start then selects the Classic tab. Each tab handler passes its
 * mode's Const file name to LoadRecordListByType, sets the subtitle and recolors the tabs so only
 * the chosen one stands out. The handlers use the components cached in Awake, so they must not run
 * before it.
 */
using UnityEngine;

public class PanelLeaderboardController : MonoBehaviour {

    public GameObject recordListRoot;
    public GameObject prefabByItem;
    private UILabel labSubTitle;

    private UIButton btnClassic;
    private UIButton btnTimeAttack;
    private UIButton btnNightmare;
    
    private void Awake() {
        labSubTitle = gameObject.transform.FindChild("Label-SubTitle").GetComponent<UILabel>();

        btnClassic = gameObject.transform.FindChild("Button-Leaderboard-Classic").GetComponent<UIButton>();
        btnTimeAttack = gameObject.transform.FindChild("Button-Leaderboard-TimeAttack").GetComponent<UIButton>();
        btnNightmare = gameObject.transform.FindChild("Button-Leaderboard-Nightmare").GetComponent<UIButton>();
    }

	// Use this for initialization
	void Start ()
	{
        ButtonClickByClassic();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    void LoadRecordListByType(string fileName) {
        foreach (Transform t in recordListRoot.transform) Destroy(t.gameObject);
        int rank = 0;
        foreach (SyvolinLocalLeaderboard.LeaderboardItemRecord r in new SyvolinLocalLeaderboard(fileName).MyList) {
            GameObject go = Instantiate(prefabByItem);
            go.transform.parent = recordListRoot.transform;
            go.GetComponent<RecordItemController>().SetInfo(++rank, r.userName, r.userScore, r.submitTime);
        }
    }

    void OnEnable() {
    }

    /// <summary>
    /// All three tabs are first set back to red so the previously chosen tab loses its highlight,
    /// and only then does the chosen tab get pale yellow. UpdateColor then applies the new default
    /// colors to all three buttons.
    /// </summary>
    void ButtonClickByClassic() {
        LoadRecordListByType(Const.FILE_LEADERBOARD_CLASSIC);
        labSubTitle.text = "Classic";
        btnClassic.defaultColor = new Color(1f, 0, 0, 1f);
        btnTimeAttack.defaultColor = new Color(1f, 0, 0, 1f);
        btnNightmare.defaultColor = new Color(1f, 0, 0, 1f);

        btnClassic.defaultColor = new Color(1f, 1f, 0.5f, 1f);
        btnClassic.UpdateColor(true, true);
        btnTimeAttack.UpdateColor(true, true);
        btnNightmare.UpdateColor(true, true);
    }

    /// <summary>
    /// Same reset-then-highlight order as the Classic handler, for the Time attack tab.
    /// </summary>
    void ButtonClickByTimeAttack() {
        LoadRecordListByType(Const.FILE_LEADERBOARD_TIMEATTACK);
        labSubTitle.text = "Time attack";
        btnClassic.defaultColor = new Color(1f, 0, 0, 1f);
        btnTimeAttack.defaultColor = new Color(1f, 0, 0, 1f);
        btnNightmare.defaultColor = new Color(1f, 0, 0, 1f);

        btnTimeAttack.defaultColor = new Color(1f, 1f, 0.5f, 1f);
        btnClassic.UpdateColor(true, true);
        btnTimeAttack.UpdateColor(true, true);
        btnNightmare.UpdateColor(true, true);
    }

    /// <summary>
    /// Same reset-then-highlight order as the Classic handler, for the Nightmare tab.
    /// </summary>
    void ButtonClickByNightmare() {
        LoadRecordListByType(Const.FILE_LEADERBOARD_NIGHTMARE);
        labSubTitle.text = "Nightmare";
        btnClassic.defaultColor = new Color(1f, 0, 0, 1f);
        btnTimeAttack.defaultColor = new Color(1f, 0, 0, 1f);
        btnNightmare.defaultColor = new Color(1f, 0, 0, 1f);

        btnNightmare.defaultColor = new Color(1f, 1f, 0.5f, 1f);
        btnClassic.UpdateColor(true, true);
        btnTimeAttack.UpdateColor(true, true);
        btnNightmare.UpdateColor(true, true);
    }
}
