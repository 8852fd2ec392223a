/*
 * Moves one rocket straight down toward a target bun, speeding up each frame. On arrival it knocks
 * out the bun if it is still standing and snaps back to its start. Start records the resting
 * position that every flight begins from and returns to. MoveTo sets up a flight, and Update
 * advances it each frame.
 */
using UnityEngine;

public class RocketFlyLogic : MonoBehaviour {

    //Move Controller;
    private SpriteBun targetBun;
    private Vector3 orginalPos;
    private Vector3 orginalScale;
    private Vector3 targetPos;
    private bool isMove = false;
    private float targetDistance;
    private float currentDistance;
    private float durTime;
    private float currentVelocity;
    private float velocity = 1f;
    private float deltaVelocity = 1.0095f;
    

    // Use this for initialization
	void Start () {
        orginalPos = gameObject.transform.localPosition;
        orginalScale = gameObject.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
        if (isMove) {
            UpdateMove();
        }
	}


    //time is sec
    public void MoveTo(Vector3 target, float time, SpriteBun bun) {
        targetBun = bun;
        targetPos = target;
        durTime = time;
        // The distance is measured only along local Y, because X jumps straight to the target
        // column.
        targetDistance = gameObject.transform.localPosition.y - target.y;
        Debug.Log("Distance:" + targetDistance);
        isMove = true;
        // Random.Range with ints excludes 5, so the growth factor is 1.0095 plus 0.04, 0.06 or
        // 0.08, which gives 1.0495, 1.0695 or 1.0895.
        currentVelocity = deltaVelocity + Random.Range(2, 5) * 0.02f;
    }

    public void UpdateMove() {
        // Speed grows by a fixed factor each frame, not each second. With a factor of 1.0495, the
        // first step is about 1.05 units and the second about 1.10, so flight time depends on
        // frame rate.
        velocity *= currentVelocity;
        currentDistance += velocity;
        gameObject.transform.localPosition = new Vector3(targetPos.x, orginalPos.y - currentDistance, orginalPos.z);
        if (currentDistance >= targetDistance) {
            currentDistance = 0;
            // Only a bun still in the Yes state is scored, so two rockets reaching the same bun
            // award one point.
            if (targetBun.Status == BunState.Yes) {
                targetBun.Status = BunState.Die;
                BunTableController.Instance.GetScoreLogic(1, false);
            }
            isMove = false;
            // Speed is reset to 1 so the next MoveTo starts slow again.
            velocity = 1f;
            gameObject.transform.localPosition = orginalPos;
            BunTableController.Instance.PlayRocketExplosion();
        }
    }
}
