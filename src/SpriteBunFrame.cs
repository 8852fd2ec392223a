/*
 * A grid cell's background board, which is peeled back one layer per hit. Update steps State from
 * Born through Borning and Borned to Normal, one state per frame. On entering, OnBorn finds the
 * board sprite and shows the sprite named in imageName. RemoveBack steps imageName from the double
 * sprite to the single sprite, then to the empty one. Each step spawns a drop effect, plays the
 * ice sound and, at the last layer, counts one Back target. IsEmptyBackground only has an effect
 * if it is set before the board is first set up, since SetUpBoard and SetUpBoardOnSelf are the
 * only places that read it.
 */
using UnityEngine;
using System;

public class SpriteBunFrame : MonoBehaviour
{

    public tk2dSprite BackFrame
    {
        get { return backFrame; }
        set { backFrame = value; }
    }
    public BunType FruitType
    {
        get { return fruitType; }
        set { fruitType = value; }
    }
    public bool IsEmptyBackground
    {
        get { return isEmptyBackground; }
        set { isEmptyBackground = value; }
    }
    public string ImageName
    {
        get { return imageName; }
        set { imageName = value; }
    }
    public BunFrameState State
    {
        get { return state; }
        set { state = value; }
    }


    private bool isJuiceFadeOut = false;

    private Color baseColorFrame;
    private Color baseColorBoard;
    private tk2dSprite myBoard;
    private tk2dSprite backFrame;
    private BunType fruitType;
    private bool isEmptyBackground = false;
    // 背景格子用
    public static string BUN_BAKC_DOUBLE = "bun_back_yellow";
	public static string BUN_BAKC_SINGLE = "bun_back_gray";
	public static string BUN_BAKC_EMPTY = "bun_empty";
	public static string BUN_BAKC_FRAME = "bun_bakc_frame";
    private float backAlpha = 1f;

    /// <summary>
    /// Name of the sprite the board currently shows; it starts at the same value as BUN_BAKC_EMPTY,
    /// and RemoveBack uses it to decide which layer to remove next.
    /// </summary>
    private string imageName = "bun_empty";
    private BunFrameState state = BunFrameState.Normal;


    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        // Only the three birth states do work; a cell set to Born reaches Normal in three frames,
        // provided play has started.
        switch (State)
        {
            case BunFrameState.Born:
                OnBorn();
                break;
            case BunFrameState.Borning:
                OnBorning();
                break;
            case BunFrameState.Borned:
                OnBorned();
                break;
            default:
                break;
        }
    }

    public void OnBorn()
    {
        // While the game is not in Play status the cell stays in Born and retries every frame.
        if (LoadingController.gameStatus.playStatus == PlayStatus.Play)
        {
            //初始化格子的 My Board
            if (myBoard == null)
            {
                // SetUpBoard looks for a child named SpriteBunBoard. If there is none, myBoard is
                // still null, so SetUpBoardOnSelf falls back to the sprite on this object.
                SetUpBoard();
                SetUpBoardOnSelf();
            }
            myBoard.SwitchCollectionAndSprite(myBoard.collection, myBoard.GetSpriteIdByName(imageName));
            State = BunFrameState.Borning;
        }
    }

    public void OnBorning()
    {
        State = BunFrameState.Borned;
    }

    public void OnBorned()
    {
        State = BunFrameState.Normal;
    }

    public void SetEmpty()
    {
        RemoveBack();
    }

    /*
	 * 移除格子背景
	 **/
    public void RemoveBack()
    {
        //初始化格子的 My Board
        if (myBoard == null)
            SetUpBoard();
        //设置格子 Sprite
        if (imageName.Equals(BUN_BAKC_DOUBLE))
        {
            // Double layer to single: the board stays but changes to the gray sprite, and no game
            // target is counted yet.
            myBoard.SwitchCollectionAndSprite(myBoard.collection, myBoard.GetSpriteIdByName(BUN_BAKC_SINGLE));
            imageName = BUN_BAKC_SINGLE;
            DropBoard("BackDrop2");
            BunTableController.Instance.PlayIce();
        }
        else if (imageName.Equals(BUN_BAKC_SINGLE))
        {
            // Single layer to empty: only this step reports one Back target to BunTableController.
            // A cell already empty takes neither branch, so calling again does nothing.
            myBoard.SwitchCollectionAndSprite(myBoard.collection, myBoard.GetSpriteIdByName(BUN_BAKC_EMPTY));
            imageName = BUN_BAKC_EMPTY;
            DropBoard("BackDrop1");
            BunTableController.Instance.SetGameTarget(BunEffect.Back, 1);
            BunTableController.Instance.PlayIce();
        }
    }

    public void SetUpBoard()
    {
        if (null == myBoard)
        {
            Transform boardTransform = this.gameObject.transform.Find("SpriteBunBoard");
            if (null != boardTransform)
            {
                myBoard = boardTransform.GetComponent<tk2dSprite>();
                // Setting up the board always resets it to the empty sprite. Callers then switch
                // to imageName, as OnBorn does.
                myBoard.SwitchCollectionAndSprite(myBoard.collection, myBoard.GetSpriteIdByName(BUN_BAKC_EMPTY));
                baseColorBoard = myBoard.color;
                //空背景格子滤镜
                if (IsEmptyBackground == true)
                {
                    myBoard.color = new Color(255f, 255f, 255f, 0);
                }
            }


        }
    }

    public void SetUpBoardOnSelf()
    {
        if (null == myBoard)
        {
            Transform boardTransform = this.gameObject.transform;
            if (null != boardTransform)
            {
                myBoard = boardTransform.GetComponent<tk2dSprite>();
                myBoard.SwitchCollectionAndSprite(myBoard.collection, myBoard.GetSpriteIdByName(BUN_BAKC_EMPTY));
                baseColorBoard = myBoard.color;
                //空背景格子滤镜
                if (IsEmptyBackground == true)
                {
                    myBoard.color = new Color(255f, 255f, 255f, 0);
                }
            }


        }
    }

    /*
      删除格子背景碎片
       */
    public void DropBoard(string res)
    {
        // The prefab is loaded by name from a Resources folder, either BackDrop1 or BackDrop2. The
        // copy is placed at this cell's position with z moved by -5 and given the same local
        // scale.
        GameObject dropPrefab = Resources.Load(res) as GameObject;

        GameObject dropObject = GameObject.Instantiate(dropPrefab);

        dropObject.transform.position = this.gameObject.transform.position;
        // 防止在格子背景下
        dropObject.transform.position += new Vector3(0, 0, -5);
        dropObject.transform.localScale = this.gameObject.transform.localScale;
        dropObject.SetActive(true);
    }




    public void setFrameBackground(string imageName)
    {
        // The sprite is cached on the first call only, so the one-unit z shift happens just once.
        // The parameter hides the imageName field, which this method leaves unchanged.
        if (null == this.backFrame)
        {
            backFrame = this.gameObject.GetComponent<tk2dSprite>();
            // 往上挪一下
            backFrame.gameObject.transform.localPosition += new Vector3(0f, 0f, 1f);
        }
        backFrame.SwitchCollectionAndSprite(backFrame.collection, backFrame.GetSpriteIdByName(imageName));
        baseColorFrame = backFrame.color;
       
    }

}
