/*
 * Runs the rocket meter. While playing, Update samples the total score every 0.3 seconds and adds
 * a fifth of the gain to a live value, and OnValueAdd lights one bar part for each stepNum of that
 * value. When every part is lit the meter locks and shows the flare. A touch release then makes
 * launchRocket send one rocket per attack target, and the bar greys out again. Clear or Die resets
 * all counters and sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RocketLogic : MonoBehaviour {

    public Camera parentCamera;

    public UISlicedSprite[] partArray;//8 array part
    public UISprite[] rocketArray;
    //gray:sprite731bar-8_gray
    //light:sprite731bar-8
    public string texturePrefix;
    public GameObject rocketFlare;

    /// <summary>
    /// With 8 parts, integer division makes stepNum 140 / 8 = 17, so the meter fills at a live
    /// value of 136.
    /// </summary>
    public ulong fullLiveValue = 140;//fullValue = stepNum * partCount
    private ulong currentLiveValue = 0;//current value
    private ulong stepNum = 0;
    private int partCount;//8 part
    private ulong lastCheckScore = 0;
    private ulong newAddScore = 0;
    private float lastCheckTime = 0f;
    private bool isWaiteLaunch = false;

	// Use this for initialization
	void Start () {
        partCount = partArray.Length;
        stepNum = fullLiveValue / (ulong)partCount;
        rocketFlare.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
        switch(LoadingController.gameStatus.playStatus)
        {
            case PlayStatus.Play:
                if ((Time.time - lastCheckTime) > 0.3f)
                {
                    // lastCheckScore starts at 0, so the first sample counts the whole score so
                    // far.
                    newAddScore = LoadingController.gameStatus.totalScore - lastCheckScore;
                    lastCheckScore = LoadingController.gameStatus.totalScore;
                    lastCheckTime = Time.time;
                    // Integer division drops the remainder, so a gain of 14 adds 2 and a gain
                    // under 5 adds nothing.
                    currentLiveValue += (newAddScore / 5);

                    if (newAddScore > 0)
                    {
                        OnValueAdd();
                    }
                }
            break;
            case PlayStatus.Clear:
            case PlayStatus.Die:
                // This case runs on every frame the status stays Clear or Die, so the meter starts
                // empty at the next Play.
                currentLiveValue = 0;
                stepNum = 0;
                partCount = 0;
                lastCheckScore = 0;
                newAddScore = 0;
                lastCheckTime = 0f;
                isWaiteLaunch = false;

                partCount = partArray.Length;
                stepNum = fullLiveValue / (ulong)partCount;
                rocketFlare.SetActive(false);
                for (int i = 0; i < partCount; i++)
                {
                    // Index and sprite number run in opposite directions: with 8 parts, i = 0 sets
                    // partArray[7] to the prefix plus "8_gray".
                    partArray[partCount - (i + 1)].spriteName = texturePrefix + (partCount - i) + "_gray";
                }
                break;
        }
	}

    public void OnValueAdd()
    {
        if (isWaiteLaunch)
        {
            return;
        }
        // For example, a value of 60 with stepNum 17 gives 3 and lights partArray[7], [6] and [5].
        // The cap keeps a larger value from indexing past the array.
        int litPartCount = (int)(currentLiveValue / stepNum);
        if (litPartCount > partCount)
        {
            litPartCount = partCount;
        }
        //sprite731bar-8
        for (int i = 0; i < litPartCount; i++) {
            partArray[partCount - (i + 1)].spriteName = texturePrefix + (partCount - (i));
        }

        if (litPartCount == partCount)
        {//add effect
            currentLiveValue = 0;
            newAddScore = 0;
            isWaiteLaunch = true;
            BunTableController.Instance.PlayRocketReady();
            rocketFlare.SetActive(true);
        }

    }

    public void OnTouchEvent(Hashtable ht)
    {
        if (!isWaiteLaunch)
        {
            return;
        }
        // The flag is set on any touch while the meter is full, before the layer and phase checks.
        LoadingController.rocketFlag = 1;
        string touchPhase = (string)ht[GuiDrag.TOUCH_PHASE];
        int touchLayerID = (int)ht[GuiDrag.TOUCH_LAYER_ID];
        if (touchLayerID > 1)
        {
            return;
        }
        // Launch happens only on touch end, so a press does nothing until it is released.
        if (touchPhase.Equals(GuiDrag.PHASE_END))
        {
            Debug.Log("Launch");
            launchRocket();
            //active rocket eat stars
            isWaiteLaunch = false;
            for (int i = 0; i < partCount; i++)
            {
                partArray[partCount - (i + 1)].spriteName = texturePrefix + (partCount - i) + "_gray";
            }
            rocketFlare.SetActive(false);
        }
        if (touchPhase.Equals(GuiDrag.PHASE_START))
        {
        }
        if (touchPhase.Equals(GuiDrag.PHASE_DOWN))
        {
        }
    }

    public void launchRocket()
    {
        List<SpriteBun> targets = new List<SpriteBun>();
        targets = BunTableController.Instance.GetAttackTargetList();

        for (int i = 0; i < targets.Count; i++) {
            RocketWaitForLaunch(targets[i]);
        }

    }

    public void RocketWaitForLaunch(SpriteBun bun) {
        // Maps the bun through game-camera screen space into this camera's world space at depth
        // 831. The fixed offset and scale then take it into rocket-local space, so a worldPos of
        // (0, 0) gives about (216.9, 389.8).
        Vector3 screenPos = GameLevelController.Instance.GameCamera.WorldToScreenPoint(bun.transform.position);
        Vector3 worldPos = parentCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 831f));
        Vector3 to = new Vector3((worldPos.x + 256f) / 1.18f, (worldPos.y + 460f) / 1.18f, gameObject.transform.localPosition.z);
        Debug.Log("::" + to.y);
        // rocketArray is indexed by bun.Col, so it needs an entry for every column. Two targets in
        // one column share a rocket, and the later MoveTo replaces the earlier target.
        rocketArray[bun.Col].transform.localPosition = new Vector3(to.x, rocketArray[bun.Col].transform.localPosition.y, gameObject.transform.position.z - 2f);
        Debug.Log("Local Y:" + rocketArray[bun.Col].transform.localPosition.y);
        rocketArray[bun.Col].GetComponent<RocketFlyLogic>().MoveTo(to, 0.3f, bun);
        BunTableController.Instance.PlayRocketFly();
    }


    /// <summary>
    /// Uses a three-point path whose middle point is halfway between the two ends, a 10-second time
    /// and bounce easing. OnMoveCompleted is reached by name.
    /// </summary>
    private void MoveToPosition(GameObject me, Vector3 target)
    {

        Vector3 from = me.transform.position;
        Vector3 to = target;


        Vector3[] path = new Vector3[3];
        path[0] = from;
        path[1] = (from + to) / 2;
        path[2] = to;

        Hashtable tables = new Hashtable();
        tables.Add("Time", 10f);
        tables.Add("LoopType", iTween.LoopType.none);
        tables.Add("EaseType", iTween.EaseType.easeOutBounce);
        tables.Add("OnComplete", "OnMoveCompleted");
        tables.Add("OnCompleteTarget", this.gameObject);
        tables.Add("OnCompleteParams", me.transform.gameObject);
        tables.Add("path", path);
        iTween.MoveTo(me.transform.gameObject, tables);
    }

    public void OnMoveCompleted(GameObject go) {
        // Parks the moved object 50 local units below this object's own local position.
        go.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y - 50, gameObject.transform.localPosition.z);
    }
}
