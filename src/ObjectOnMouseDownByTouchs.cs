/*
 * Each frame, turns the first touch on Android or iOS, or the Fire1 button on other platforms,
 * into messages for the objects hit by raycasts from every camera. Cameras are walked from the
 * last entry of Camera.allCameras to the first. Each hit receives a shared Hashtable holding the
 * phase, the screen position, a running hit count and, after the first hit, the previous target's
 * name, sent as OnTouchEvent and then OnMouseDown. lastHit persists across cameras and frames.
 * When it is one of the four click items and the phase is not an end or cancel, it keeps receiving
 * the events and stays the target. A camera whose ray misses sends OnTouchEnd to lastHit.
 */
using UnityEngine;
using System.Collections;

public class ObjectOnMouseDownByTouchs : MonoBehaviour
{

    public GameObject clickItem1;
    public GameObject clickItem2;
    public GameObject clickItem3;
    public GameObject clickItem4;

    /// <summary>
    /// One Hashtable is cleared and refilled for each camera, and every receiver gets this same
    /// instance. A receiver that keeps a reference sees it change on the next camera or frame.
    /// </summary>
    Hashtable touchParam = new Hashtable();
    //存上次的hit
    RaycastHit lastHit = new RaycastHit();

    // Use this for initialization
    void Start()
    {	
    }

    // Update is called once per frame
    void Update()
    {

        // In the Editor, Application.platform reports the editor, so the mouse branches run there.
        // The mouse branches are chained with else-if, so a frame with a press takes only the
        // button-down branch.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount > 0)
            {
                // layerid counts hits, not cameras. For example, with three cameras where only the
                // third and first hit, the third gets 1 and the first gets 2.
                int cameraCount = Camera.allCameras.Length;
                int layerid = 0;
                for (int i = cameraCount - 1; i >= 0; --i)
                {
                    RaycastHit hit = new RaycastHit();
                    Ray ray = Camera.allCameras[i].ScreenPointToRay(Input.touches[0].position);
                    touchParam.Clear();
                    // Maps each Unity touch phase to the matching GuiDrag phase constant.
                    // Stationary touches also produce events every frame.
                    switch (Input.touches[0].phase)
                    {
                        case TouchPhase.Began:
                            touchParam.Add(GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_START);
                            break;
                        case TouchPhase.Moved:
                            touchParam.Add(GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_DOWN);
                            break;
                        case TouchPhase.Ended:
                            touchParam.Add(GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_END);
                            break;
                        case TouchPhase.Canceled:
                            touchParam.Add(GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_CANCEL);
                            break;
                       case TouchPhase.Stationary:
                            touchParam.Add (GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_STATION);
                            break;
                    }



                    // Each ray is limited to that camera's far clip distance and culling mask, so
                    // it can only hit layers the camera draws.
                    if (touchParam.Contains(GuiDrag.TOUCH_PHASE) && Physics.Raycast(ray, out hit, Camera.allCameras[i].farClipPlane, Camera.allCameras[i].cullingMask))
                    {
                        layerid++;
                        // Converted to a Vector3 with z 0 so receivers get the same type as the
                        // mouse branches' Input.mousePosition.
                        Vector2 touchPos = Input.touches[0].position;
                        touchParam.Add(GuiDrag.TOUCH_POSIT, new Vector3(touchPos.x, touchPos.y, 0));
                        touchParam.Add(GuiDrag.TOUCH_LAYER_ID, layerid);

                        // From the second hit on, the name comes from lastHit, which by then is
                        // the previous camera's target in this frame.
                        if (layerid > 1 && lastHit.transform != null)
                            touchParam.Add(GuiDrag.TOUCH_LAYER_NAME, lastHit.transform.gameObject.name);
                        hit.transform.gameObject.SendMessage("OnTouchEvent", touchParam, SendMessageOptions.DontRequireReceiver);

                        // isClickItem also accepts a null transform, but the trailing null check
                        // then blocks it. When lastHit is a click item and the touch has not
                        // ended, hit is swapped for lastHit. That item then gets OnTouchEvent and
                        // OnMouseDown and stays lastHit, even while the pointer is over another
                        // object.
                        if (isClickItem(lastHit) && !touchParam.ContainsValue(GuiDrag.PHASE_END) && !touchParam.ContainsValue(GuiDrag.PHASE_CANCEL) && lastHit.transform != null)
                        {
                            hit = lastHit;
                            hit.transform.gameObject.SendMessage("OnTouchEvent", touchParam, SendMessageOptions.DontRequireReceiver);
                        }
                        hit.transform.gameObject.SendMessage("OnMouseDown", touchParam, SendMessageOptions.DontRequireReceiver);
                        lastHit = hit; //紀錄上一次的hit
                    }
                    // After a successful raycast, hit equals lastHit by value, so this block runs
                    // mainly on a miss. In that case OnTouchEnd goes to the last target, once for
                    // each camera that misses.
                    if (!hit.Equals(lastHit) || hit.transform == null)
                    {

                        if (lastHit.transform != null)
                        { //觸發上一個Hit的TouchEnd
                            lastHit.transform.gameObject.SendMessage("OnTouchEnd", SendMessageOptions.DontRequireReceiver);
                        }
                    }

                }
            }
        }

        //PC平台，滑鼠事件
        else if (Input.GetButtonDown("Fire1"))
        {
            // The press frame always reports PHASE_START, matching TouchPhase.Began on the touch
            // path.
            int cameraCount = Camera.allCameras.Length;
            int layerid = 0;
            for (int i = cameraCount - 1; i >= 0; --i)
            {
                touchParam.Clear();
                RaycastHit hit = new RaycastHit();
                Ray ray = Camera.allCameras[i].ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, Camera.allCameras[i].farClipPlane, Camera.allCameras[i].cullingMask))
                {
                    layerid++;
                    touchParam.Add(GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_START);
                    touchParam.Add(GuiDrag.TOUCH_POSIT, Input.mousePosition);
                    touchParam.Add(GuiDrag.TOUCH_LAYER_ID, layerid);

                    if (layerid > 1 && lastHit.transform != null)
                        touchParam.Add(GuiDrag.TOUCH_LAYER_NAME, lastHit.transform.gameObject.name);
                    hit.transform.gameObject.SendMessage("OnTouchEvent", touchParam, SendMessageOptions.DontRequireReceiver);
                    if (isClickItem(lastHit) && !touchParam.ContainsValue(GuiDrag.PHASE_END) && !touchParam.ContainsValue(GuiDrag.PHASE_CANCEL) && lastHit.transform != null)
                    {
                        hit = lastHit;
                        hit.transform.gameObject.SendMessage("OnTouchEvent", touchParam, SendMessageOptions.DontRequireReceiver);
                    }
                    hit.transform.gameObject.SendMessage("OnMouseDown", touchParam, SendMessageOptions.DontRequireReceiver);
                    lastHit = hit; //紀錄上一次的hit
                }

                if (!hit.Equals(lastHit) || hit.transform == null)
                {
                    if (lastHit.transform != null)
                    { //觸發上一個Hit的TouchEnd
                        lastHit.transform.gameObject.SendMessage("OnTouchEnd", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
        //PC平台，滑鼠按著
        else if (Input.GetButton("Fire1"))
        {
            // While the button is held, PHASE_DOWN is sent every frame, like a moving touch.
            int cameraCount = Camera.allCameras.Length;
            int layerid = 0;
            for (int i = cameraCount - 1; i >= 0; --i)
            {
                touchParam.Clear();
                RaycastHit hit = new RaycastHit();
                Ray ray = Camera.allCameras[i].ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, Camera.allCameras[i].farClipPlane, Camera.allCameras[i].cullingMask))
                {
                    layerid++;
                    touchParam.Add(GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_DOWN);
                    touchParam.Add(GuiDrag.TOUCH_POSIT, Input.mousePosition);
                    touchParam.Add(GuiDrag.TOUCH_LAYER_ID, layerid);

                    if (layerid > 1 && lastHit.transform != null)
                        touchParam.Add(GuiDrag.TOUCH_LAYER_NAME, lastHit.transform.gameObject.name);
                    hit.transform.gameObject.SendMessage("OnTouchEvent", touchParam, SendMessageOptions.DontRequireReceiver);
                    if (isClickItem(lastHit) && !touchParam.ContainsValue(GuiDrag.PHASE_END) && !touchParam.ContainsValue(GuiDrag.PHASE_CANCEL) && lastHit.transform != null)
                    {
                        hit = lastHit;
                        hit.transform.gameObject.SendMessage("OnTouchEvent", touchParam, SendMessageOptions.DontRequireReceiver);
                    }
                    hit.transform.gameObject.SendMessage("OnMouseDown", touchParam, SendMessageOptions.DontRequireReceiver);
                    lastHit = hit; //紀錄上一次的hit
                }


                if (!hit.Equals(lastHit) || hit.transform == null)
                {
                    if (lastHit.transform != null)
                    { //觸發上一個Hit的TouchEnd
                        lastHit.transform.gameObject.SendMessage("OnTouchEnd", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
        //PC平台，滑鼠放開
        else if (Input.GetButtonUp("Fire1"))
        {
            // Release reports PHASE_END and skips the click-item swap, so the release goes to
            // whatever lies under the pointer.
            int cameraCount = Camera.allCameras.Length;
            int layerid = 0;
            for (int i = cameraCount - 1; i >= 0; --i)
            {
                touchParam.Clear();
                RaycastHit hit = new RaycastHit();
                Ray ray = Camera.allCameras[i].ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, Camera.allCameras[i].farClipPlane, Camera.allCameras[i].cullingMask))
                {
                    layerid++;
                    touchParam.Add(GuiDrag.TOUCH_PHASE, GuiDrag.PHASE_END);
                    touchParam.Add(GuiDrag.TOUCH_POSIT, Input.mousePosition);
                    touchParam.Add(GuiDrag.TOUCH_LAYER_ID, layerid);

                    if (layerid > 1 && lastHit.transform != null)
                        touchParam.Add(GuiDrag.TOUCH_LAYER_NAME, lastHit.transform.gameObject.name);
                    hit.transform.gameObject.SendMessage("OnTouchEvent", touchParam, SendMessageOptions.DontRequireReceiver);
                    hit.transform.gameObject.SendMessage("OnMouseDown", touchParam, SendMessageOptions.DontRequireReceiver);
                    lastHit = hit; //紀錄上一次的hit
                }

                if (!hit.Equals(lastHit) || hit.transform == null)
                {
                    if (lastHit.transform != null)
                    { //觸發上一個Hit的TouchEnd
                        lastHit.transform.gameObject.SendMessage("OnTouchEnd", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }

    }
		/// <summary>
		/// Matches by transform name rather than by reference, so any object with the same name as
		/// one of the four items counts. A null transform returns true. All four clickItem fields
		/// must be assigned, or a non-matching hit throws a NullReferenceException when it reaches
		/// the first missing one.
		/// </summary>
		public bool isClickItem(RaycastHit hit)
		{
			if(hit.transform==null)
				return true;
			
			if(hit.transform.name.Equals(clickItem1.transform.name))
				return true;
			if(hit.transform.name.Equals(clickItem2.transform.name))
				return true;
			if(hit.transform.name.Equals(clickItem3.transform.name))
				return true;
			if(hit.transform.name.Equals(clickItem4.transform.name))
				return true;
			return false;

		}
	
}
