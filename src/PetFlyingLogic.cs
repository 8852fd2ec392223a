/*
 * Flies an object along a three-point iTween path while spinning it, then punches its scale and
 * destroys it. MoveToPosition starts the tween and sets the spin flag. iTween calls
 * MoveOnCompleted by name when the path ends, and that handler stops the spin and schedules
 * DestroyPet.
 */
using UnityEngine;
using System.Collections;

public class PetFlyingLogic : MonoBehaviour {
    bool isRotate = false;

    void Start()
    {
    }

    void Update() {
        UpdateRotateAnim();
    }

    //play rotate animation
    public void UpdateRotateAnim() {
        if (isRotate) {
            // Spins 720 degrees per second around the world Z axis while the flag is set.
            gameObject.transform.Rotate(Vector3.forward * Time.deltaTime * 720, Space.World);
        }
    }

    //Frame to pos
    public void MoveToPosition(Vector3 target, Vector3 center) {

        Vector3 from = transform.position;
        Vector3 to = target;


        Vector3[] path = new Vector3[3];
        path[0] = from;
        path[1] = center;
        path[2] = to;

        Hashtable tables = new Hashtable();
        tables.Add("Time", 1f);
        tables.Add("LoopType", iTween.LoopType.none);
        tables.Add("EaseType", iTween.EaseType.easeOutSine);
        // iTween finds this method by name on OnCompleteTarget and passes it OnCompleteParams, so
        // renaming MoveOnCompleted silently breaks the callback.
        tables.Add("OnComplete", "MoveOnCompleted");
        tables.Add("OnCompleteTarget", this.gameObject);
        tables.Add("OnCompleteParams", transform.gameObject);
        tables.Add("path", path);
        isRotate = true;
        iTween.MoveTo(transform.gameObject, tables);
    }

    public void MoveOnCompleted(GameObject go) {
        isRotate = false;
        go.transform.localRotation = Quaternion.identity;
        float destroyTime = 0.6f;
        iTweenExtensions.PunchScale(go, new Vector3(60, 60, 1), destroyTime, 0f);
        //start the delayed removal
        StartCoroutine(DestroyPet(go, destroyTime));
    }

    IEnumerator DestroyPet(GameObject go, float delay) {
        yield return new WaitForSeconds(delay);
        // The tween is stopped first so no iTween keeps driving the object that is about to be
        // destroyed.
        iTween.Stop(go);
        DestroyImmediate(go);
    }

}
