/*
 * At scene load, hides the stage-clear, popup, game-over, test and log objects it finds by name,
 * so they don't start active. Each lookup is null-checked, so a missing object is simply skipped.
 */
using UnityEngine;

public class PreLoadSetting : MonoBehaviour {
    void Awake()
    {
        //hide all unused layer for fast load
        GameObject go = null;
        //PopupMenu
        //set menu hidden
        go = GameObject.Find("Panel-StageClear");
        if (null != go)
            go.SetActive(false);
        go = GameObject.Find("Panel-PopupMenu");
        if (null != go)
            go.SetActive(false);
        //gameover
        go = GameObject.Find("Panel-GameOver");
        if (null != go)
            go.SetActive(false);
        // The button switcher is moved, not hidden: X and Y go to 0 and its local Z changes sign,
        // so a Z of 5 becomes -5.
        go = GameObject.Find("__Panel-ButtonSwitcher");
        if (null != go)
            go.transform.localPosition = new Vector3(0, 0, 0 - go.transform.localPosition.z);

        go = GameObject.Find("Button_ByAnyTest");
        if (null != go)
            go.SetActive(false);

        go = GameObject.Find("TestButtonsA");
        if (null != go)
            go.SetActive(false);

        go = GameObject.Find("Panel-Log");
        if (null != go)
            go.SetActive(false);
    }
}
