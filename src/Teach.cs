/*
 * Shows the tutorial hint only when the level label reads 1, the score reads 0 and the game_tips
 * preference is "true" (the default). Teach.isShow, set elsewhere when the target bar finishes,
 * must also be true. In every other case the objects are moved far off-screen rather than
 * deactivated.
 */
using UnityEngine;

public class Teach : MonoBehaviour
{
    public UILabel current_level;

    public UILabel current_score;

    public GameObject Collider_obj;

    public GameObject handmove;
    public GameObject TishiShow;

    /*在继续游戏时显示提示动画*/
    public static bool isShow = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The check reads the labels' displayed text, so it depends on UserDataController having
        // written them.
        if (current_level.text == "1" && current_score.text == "0"
            &&PlayerPrefs.GetString("game_tips","true").Equals("true"))
        {
            this.Collider_obj.transform.localPosition = new Vector3(1f, 167.6f, 300f);
            if (isShow == true)
            {
                this.transform.localPosition = new Vector3(0f, 0f, 820f);
                this.handmove.transform.localPosition = new Vector3(50f, -60f, 750f);
                TishiShow.gameObject.SetActive(true);

            }
        }
        else
        {
            this.TishiShow.gameObject.SetActive(false);
            this.Collider_obj.transform.localPosition = new Vector3(1000f, 0f, 0f);
            // An x value of 10000 is used as an off-screen parking spot; the objects stay active.
            this.transform.localPosition = new Vector3(10000f, 0f, 0f);
            this.handmove.transform.localPosition = new Vector3(10000f, 0f, 0f);
        }
    }
}
