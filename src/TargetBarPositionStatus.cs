/*
 * Waits for the target panel's intro animation to finish. It keeps the pause button's collider off
 * while the animation plays. Once the animation stops, it switches the game to Play, allows the
 * tutorial hint and enables pause. The static isTargetBarShow flag then stops any further checks.
 */
using UnityEngine;

public class TargetBarPositionStatus : MonoBehaviour
{
    public UIPanel panelTarget;
    public GameObject pause;

    void Start()
    {
        LoadingController.isTargetBarShow = false;
    }
    void Update()
    {
        if (LoadingController.isTargetBarShow == true)
            return;

        Animation animationTarget = panelTarget.GetComponent<Animation>();
        if (!animationTarget.isPlaying)
        {
            BottonShowTeach.isAniminaOver = true;
            LoadingController.isTargetBarShow = true;
            LoadingController.gameStatus.playStatus = PlayStatus.Play;
            Teach.isShow = true;
            pause.collider.enabled = true;
        }
        else {
            pause.collider.enabled = false;
            BottonShowTeach.isAniminaOver = false;
        }
    }
}
