/*
 * Drives one cell of the board grid as a Unity component. Each frame Update runs a
 * squash-and-stretch bounce, then dispatches on Status to a handler. The handler usually moves
 * Status to an in-between value and starts an iTween move, scale or shake, and that tween's
 * completion callback sets the next Status. Type holds what the cell is (effect, colour, action
 * and count) and reports every whole assignment to BunTableController, which also does group
 * checks, scoring, row and column clears and sounds. Taps and tool drags arrive as Hashtables
 * through OnMouseDown and OnTouchEvent, and static LoadingController fields such as isDown and
 * runingBunCount tie all the cells together.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;

public class SpriteBun : MonoBehaviour
{
    /// <summary>
    /// Read from LoadingController.gameSize when the component is created; Index uses its columns
    /// count.
    /// </summary>
    public GameSizeItem curSize = LoadingController.gameSize;

    /// <summary>
    /// Chosen at Start as 0, 1 or 2, because Random.Range with int arguments excludes the upper
    /// bound. Update only uses it to pick a sprite id while the cell is a Pet.
    /// </summary>
    int pet_id;
    /// <summary>
    /// Both stay -1 until other code places the cell. The Type setter passes them to
    /// SetGridCellType, so any Type assignment made before they are set reaches the grid with -1.
    /// </summary>
    private int col = -1;
    private int row = -1;

    /// <summary>
    /// Only compared with "shark" to add debug output when a Pet leaves through row 0.
    /// </summary>
    public string Tag { get; set; }
    public int Col { get { return col; } set { col = value; } }
    public int Row { get { return row; } set { row = value; } }

    /// <summary>
    /// TargetPosition is where OnBunFall, OnBunLeft and OnBunReborn move the cell. GatherTo saves
    /// OriginalPosition so that OnGatherComplete can put the cell back there.
    /// </summary>
    Vector3 targetPosition = new Vector3(0, 0, 0);
    Vector3 originalPosition = new Vector3(0, 0, 0);
    Vector3 originalScale = new Vector3(0, 0, 0);

    private tk2dSprite bunEffectFloor;
    private tk2dSprite bunBackAnim;
    private tk2dSprite bunSprite;
    /// <summary>
    /// The other cell an action pairs with this one: the swap partner for OnExchange and
    /// OnReExchange, the destination for GatherTo, and the centre passed to Kill3X3 after an L
    /// shake.
    /// </summary>
    private SpriteBun targetBun;
    private tk2dSprite cornerSprite;

    /// <summary>
    /// BunEffectFloor is shown under the cell while a tool is dragged over it, and BunBackAnim is
    /// shown behind five and T specials. BunSprite is the main image; SetBunImage falls back to the
    /// object's own tk2dSprite when it is unset.
    /// </summary>
    public tk2dSprite BunEffectFloor { get { return bunEffectFloor; } set { bunEffectFloor = value; } }
    public tk2dSprite BunBackAnim { get { return bunBackAnim; } set { bunBackAnim = value; } }
    public tk2dSprite BunSprite { get { return bunSprite; } set { bunSprite = value; } }
    public SpriteBun TargetBun { get { return targetBun; } set { targetBun = value; } }

    public Vector3 TargetPosition { get { return targetPosition; } set { targetPosition = value; } }
    public Vector3 OriginalPosition { get { return originalPosition; } set { originalPosition = value; } }
    public Vector3 OriginalScale { get { return originalScale; } set { originalScale = value; } }


    /// <summary>
    /// Starts as an empty, movable plain cell with count 0.
    /// </summary>
    TypeSet type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
    /// <summary>
    /// Every assignment of a whole TypeSet is mirrored to the grid through SetGridCellType. Code
    /// that changes a single member, as in Type.Effect = ..., edits the existing object and does
    /// not pass through this setter, so the grid is not told.
    /// </summary>
    public TypeSet Type
    {
        get { return type; }
        set
        {
            type = value;
            BunTableController.Instance.SetGridCellType(Col,Row,Type);
        }
    }

    BunState bunStatus = BunState.Born;
    /// <summary>
    /// Keeps LoadingController.runingBunCount in step with busy cells. Leaving Yes adds one, and
    /// entering Yes from any state other than Born or Yes takes one away. Example: Yes to Falling
    /// raises it by 1, and Falled to Yes lowers it by 1 again. Born to Yes, the first settle after
    /// creation, leaves it unchanged, and so does setting Yes while already in Yes.
    /// </summary>
    public BunState Status
    {
        get { return bunStatus; }
        set
        {
            BunState last = Status;
            bunStatus = value;

            BunState after = bunStatus;

            if (last == BunState.Yes && after != BunState.Yes)
            {
                LoadingController.runingBunCount++;
            }
            else if (last != BunState.Born && last != BunState.Yes && after == BunState.Yes)
            {
                LoadingController.runingBunCount--;
            }
        }
    }
    public tk2dSprite CornerSprite { get { return cornerSprite; } set { cornerSprite = value; } }

    int counter = 0;
    public int Counter { get { return counter; } set { counter = value; } }

    /// <summary>
    /// Row-major index: with 8 columns, Col 3 and Row 2 give 3 + 2 × 8 = 19.
    /// </summary>
    public int Index { get { return Col + Row * curSize.columns; } }
    /// <summary>
    /// Writes one debug line with the cell, state, each part of Type, and the current and target
    /// positions. The caller passes a prefix such as "HitOther" or "UnlockA".
    /// </summary>
    public void Log(string Name)
    {
        UnityEngine.Debug.Log(
                   Name + "Bun:[" + Col + "," + Row + "],Status:" + Status + ",Type:" + Type.Set + ",Effect:" + Type.Effect + ",Action:" + Type.Action + ",Count:" + Type.Count + ",Pos:" + transform.position.x + "," + transform.position.y + "," + transform.position.z + ",TargetPos:" + TargetPosition.x + "," + TargetPosition.y + "," + TargetPosition.z

               );
    }

    private bool isDragMode = false;
    /// <summary>
    /// True while a tool is dragged over this cell. OnMouseDown ignores taps while it is set;
    /// OnTouchEnd and the end phase of OnTouchEvent clear it.
    /// </summary>
    public bool IsDragMode
    {
        get { return isDragMode; }
        set
        {
            isDragMode = value;
        }
    }

    void Awake()
    {

    }

    /// <summary>
    /// The object's own tk2dSprite, cached at Start so that Update can swap the Pet sprite.
    /// </summary>
    private tk2dSprite mysp = null;

    /// <summary>
    /// Caches the rest scale that both bounce animations use as their base, and clears the bounce
    /// triggers. When the object has no collider, one is added with its x extent multiplied by 150,
    /// y set equal to that new x, and z fixed at 10.
    /// </summary>
    void Start()
    {
        pet_id = UnityEngine.Random.Range(0, 3);

        mysp = GetComponent<tk2dSprite>();
        isTishi = false;
        isNewDown = false;

        baseScaleX = this.transform.localScale.x;
        baseScaleY = this.transform.localScale.y;
        baseScaleZ = this.transform.localScale.z;
        isdonghua = false;
        if (this.collider == null)
        {
            BoxCollider boxcollider = gameObject.AddComponent<BoxCollider>();
           Vector3 newextents = boxcollider.extents;
           newextents.x = newextents.x * 150;
           newextents.y = newextents.x;
           newextents.z = 10;
           boxcollider.extents = newextents;
        }
    }
    /// <summary>
    /// Shared by both bounce animations. size is the current squash amount, px, py and pz are the
    /// anchor position, and bounceTime is the countdown that selects each phase. isTishi (internal,
    /// so set from other code) starts the first bounce and isNewDown starts the landing bounce;
    /// isdonghua and isDownAni mark each one as running.
    /// </summary>
    float size;
    private float baseScaleX, baseScaleY, baseScaleZ;
    private bool isdonghua;
    internal bool isTishi;
    private bool isNewDown;
    private bool isDownAni;
    private float px, py, pz;
    private float bounceTime = 1.0f;


    void Update()
    {
        //更新图为宠物
        if (Type.Effect == BunEffect.Pet)
        {
            // While the cell is a Pet, the sprite id is forced every frame from pet_id, overriding
            // whatever SetBunImage chose.
            switch (pet_id)
            {
                case 0:
                    mysp.spriteId = 12;
                    break;

                case 1:
                    mysp.spriteId = 7;
                    break;

                case 2:
                    mysp.spriteId = 9;
                    break;
                default:
                    break;
            }
        }

        // Starting the first bounce records the current position as the anchor and gives the
        // animation 0.7 seconds of phases before it settles.
        if (isTishi)
        {
            px = this.transform.position.x;
            py = this.transform.position.y;
            pz = this.transform.position.z;

            isdonghua = true;
            bounceTime = 0.7f;
            isTishi = false;
        }

        // Phases, starting from size 0: grow for 0.2 s at 1/s to about 0.2, then shrink for 0.2 s
        // at 1.3/s to about -0.06. Next grow for 0.1 s at 1.2/s to about 0.06 and shrink for 0.1 s
        // at 0.5/s to about 0.01. Finally ease toward zero and snap to 0 once within ±0.05. Exact
        // values vary with frame time.
        if (isdonghua)
        {
            bounceTime -= Time.deltaTime;

            if (bounceTime > 0.5f)
            {
                size += Time.deltaTime * 1;
            }

            else if (bounceTime > 0.3f)
            {
                size -= Time.deltaTime * 1.3f;
            }
            else if (bounceTime > 0.2f)
            {
                size += Time.deltaTime * 1.2f;
            }

            else if (bounceTime > 0.1)
            {
                size -= Time.deltaTime * 0.5f;
            }
            else
            {
                if (size > 0.05f)
                {
                    size -= Time.deltaTime * 1;
                }
                else if (size < -0.05f)
                {
                    size += Time.deltaTime * 1;
                }
                else
                {
                    size = 0;
                    isdonghua = false;

                }

                // Cleared on every frame of the settling phase, which lets OnMouseDown accept taps
                // again.
                LoadingController.isDown = false;
            }
            // Width shrinks as height grows, and the cell rises 50 units per unit of size. For
            // example, size 0.2 narrows x by 0.2, stretches y by 0.2 and lifts the cell 10 units
            // above py.
            this.transform.localScale = new Vector3(baseScaleX - size, baseScaleY + size, baseScaleZ);
            this.transform.position = new Vector3(px, py + size * 50, pz);
        }

        if (isNewDown == true)
        {
            // Set by OnBunFall and OnBunLeft. It fixes the z anchor at a constant and runs the
            // landing bounce through one second of phases.
            pz = 442.978f;
            isDownAni = true;
            this.bounceTime = 1;
            isNewDown = false;
        }
        // For the first 0.3 s the anchor follows the cell, so the tween from MoveToPosition keeps
        // moving it and the later phases centre on wherever it is at that point. From size 0 the
        // bounce then squashes to about -0.16 (8 units lower, wider and shorter), rises to about
        // 0.06, dips to about -0.05 and returns near 0. It then settles like the first bounce.
        if (isDownAni == true)
        {
            bounceTime -= Time.deltaTime;

            if (bounceTime > 0.7f)
            {

                px = this.transform.position.x;
                py = this.transform.position.y;
            }
            else if (bounceTime > 0.5f)
            {
                size -= Time.deltaTime * 0.8f;

                this.transform.position = new Vector3(px, py + size * 50, pz);
            }

            else if (bounceTime > 0.3f)
            {
                size += Time.deltaTime * 1.1f;
                this.transform.position = new Vector3(px, py + size * 50, pz);
            }
            else if (bounceTime > 0.2f)
            {
                size -= Time.deltaTime * 1.1f;

                this.transform.position = new Vector3(px, py + size * 50, pz);
            }
            else if (bounceTime > 0.1)
            {
                size += Time.deltaTime * 0.5f;
                this.transform.position = new Vector3(px, py + size * 50, pz);
            }

            else
            {
                if (size > 0.05f)
                {
                    size -= Time.deltaTime * 0.5f;
                }
                else if (size < -0.05f)
                {
                    size += Time.deltaTime * 0.5f;
                }
                else
                {
                    size = 0;
                    isDownAni = false;
                    this.bounceTime = 1;

                }
                // As in the first bounce, the settling phase keeps clearing isDown until size
                // reaches 0.
                LoadingController.isDown = false;
                this.transform.position = new Vector3(px, py + size * 50, pz);

            }
            this.transform.localScale = new Vector3(baseScaleX - size, baseScaleY + size, baseScaleZ);
        }

        // One handler per state. Most handlers move Status at once to a state with no case here
        // (Reborning, Exchanging, Dieing, Gathering, VShaking, LShaking), or to Falling or
        // Lefting, whose handlers are empty. They therefore act once and wait for a tween
        // callback. Born and Empty handlers repeat every frame until something changes the state,
        // and Yes runs every frame while the cell is settled.
        switch (Status)
        {
            case BunState.Unlock:
                OnBunCageUnlock();
                break;
            case BunState.Skin:
                OnBunGuidSkin();
                break;
            case BunState.Decrease:
                OnBunCounterDecrease();
                break;
            case BunState.Bug:
                OnBunBug();
                break;
            case BunState.Empty:
                OnBunEmpty();
                break;
            case BunState.Yes:
                OnBunYes();
                break;
            case BunState.Born:
                OnBunBorn();
                break;
            case BunState.Reborn:
                OnBunReborn();
                break;
            case BunState.Reborned:
                OnBunReborned();
                break;
            case BunState.Die:
                OnBunDie();
                break;
            case BunState.Died:
                OnBunDied();
                break;
            case BunState.Fall:
                OnBunFall();
                break;
            case BunState.Falling:
                OnBunFalling();
                break;
            case BunState.Falled:
                OnBunFalled();
                break;
            case BunState.Left:
                OnBunLeft();
                break;
            case BunState.Lefting:
                OnBunLefting();
                break;
            case BunState.Lefed:
                OnBunLefted();
                break;
            case BunState.Exchage:
                OnExchange();
                break;
            case BunState.ReExchang:
                OnReExchange();
                break;
            case BunState.Rebuild:
                OnRebuild();
                break;
            case BunState.Gather:
                OnGather();
                break;
            case BunState.Gathered:
                OnGathered();
                break;
            case BunState.VShake:
                OnVShake();
                break;
            case BunState.HShake:
                OnHShake();
                break;
            case BunState.LShake:
                OnLShake();
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Ends a drag over this cell by hiding the floor sprite and leaving drag mode.
    /// </summary>
    public void OnTouchEnd()
    {
        SetBackFloorActive(false);
        isDragMode = false;
    }

    /// <summary>
    /// Handles dragging a shop tool onto this cell. Only the four shop item layer names count; any
    /// other name maps to Bun and the event is dropped. When LoadingController.isDragProp is false,
    /// the layer id is replaced by 1, which sends the event to the else branch where drag mode is
    /// only cleared.
    /// </summary>
    public void OnTouchEvent(Hashtable ht)
    {
        string phase = (string)ht[GuiDrag.TOUCH_PHASE];
        string layerName = (string)ht[GuiDrag.TOUCH_LAYER_NAME];

        if (layerName == null || GetEffectByName(layerName) == BunEffect.Bun)
            return;

        int touchLayer = (int)ht[GuiDrag.TOUCH_LAYER_ID];

        if (!LoadingController.isDragProp)
        {
            touchLayer = 1;
        }


        if (touchLayer > 1)
        {
            isDragMode = true;

            //开启工具组或道具组
            BunTableController.Instance.updateEffectGroup(this, GetEffectByName(layerName));

            // On release, one unit of the tool is spent before it is applied, and Push runs the
            // row sweep with a flat score of 16. Other tools on a coloured cell (Set above Empty)
            // are written onto the cell, which is sent to Die so that OnBunDie and OnBunDied fire
            // the effect. On an empty cell the grid effect fires at once and its score is added.
            if (phase.Equals(GuiDrag.PHASE_END))
            {

                BottonShowTeach.isPast = true;
                isDragMode = false;
                SetBackFloorActive(false);
                BunEffect effect;
                if (Type.Set > BunType.Empty)
                {
                    // Changes Effect in place, so SetGridCellType is not called for it; the cell's
                    // own handlers read the new effect from Type.
                    Type.Effect = GetEffectByName(layerName); ;
                    effect = Type.Effect;
                }
                else
                {
                    effect = GetEffectByName(layerName);
                }

                ConsumeToolByEffect(effect);
                if (effect == BunEffect.Push)
                {
                    BunTableController.Instance.PlayDiggerRolling();
                    PushEffectAction();

                    BunTableController.Instance.GetScoreLogic(16, false);
                }
                else
                {

                    if (Type.Set > BunType.Empty)
                    {
                        Status = BunState.Die;
                    }
                    else
                    {
                        switch (effect)
                        {
                            case BunEffect.Bomb:
                                BunTableController.Instance.GetScoreLogic(BunTableController.Instance.SetGridCellBomb(Col, Row), false);
                                break;
                            case BunEffect.Colour:
                                BunTableController.Instance.GetScoreLogic(BunTableController.Instance.SetGridCellColour(Col, Row), false);
                                break;
                            case BunEffect.Cross:
                                BunTableController.Instance.GetScoreLogic(BunTableController.Instance.SetGridCellCross(Col, Row), false);
                                break;
                        }
                    }

                    BunTableController.Instance.PlayBombexplosion();
                    print("010101");
                }
                BunTableController.Instance.endEffectGroup();
            }

            // Both START and DOWN keep drag mode on and show the floor sprite under the cell.
            if (phase.Equals(GuiDrag.PHASE_START))
            {
                isDragMode = true;
                SetBackFloorActive(true);
            }

            if (phase.Equals(GuiDrag.PHASE_DOWN))
            {
                isDragMode = true;
                SetBackFloorActive(true);
            }
        }
        else
        {
            isDragMode = false;
        }
    }

    /// <summary>
    /// Handles a tap. It is ignored while LoadingController.isDown is set by a fall or landing
    /// bounce, or while a tool is being dragged. It acts only when the game is in Play, the target
    /// bar is shown and this cell is settled in Yes.
    /// </summary>
    public void OnMouseDown(Hashtable ht)
    {
        if (LoadingController.isDown == true)
            return;
        if (this.isDragMode)
            return;

        string phase = (string)ht[GuiDrag.TOUCH_PHASE];

        int score = 0;

        #region
        if (LoadingController.gameStatus.playStatus == PlayStatus.Play && LoadingController.isTargetBarShow && Status == BunState.Yes)
        {
            if (phase != null && phase.Equals(GuiDrag.PHASE_START))
            {
                BunTableController.Instance.PlayBlockSelect();
            }

            // Plain and special cells go to OnBunHit, and placed tools fire their grid effect and
            // keep its score. Locked obstacles do nothing, and any other effect is logged. The
            // score stays 0 unless a tool case sets it.
            switch (Type.Effect)
            {
                case BunEffect.Bun:
                case BunEffect.Pet:
                case BunEffect.Second:
                case BunEffect.Score:
                case BunEffect.Step:
                case BunEffect.Counter:
                case BunEffect.Bombo_T_Shape:
                case BunEffect.Bombo_Five:
                case BunEffect.Bombo_Four_H:
                case BunEffect.Bombo_Four_V:

                    BunTableController.Instance.OnBunHit(this);
                    break;
                case BunEffect.Bomb:
                    BunTableController.Instance.PlayBombexplosion();
                    score = BunTableController.Instance.SetGridCellBomb(Col, Row);
                    break;
                case BunEffect.Colour:
                    BunTableController.Instance.PlayBombexplosion();
                    score = BunTableController.Instance.SetGridCellColour(Col, Row);
                    break;
                case BunEffect.Cross:
                    BunTableController.Instance.PlayBombexplosion();
                    BunTableController.Instance.PlayElectricity();
                    score = BunTableController.Instance.SetGridCellCross(Col, Row);
                    break;
                case BunEffect.Push:
                    BunTableController.Instance.PlayDiggerRolling();
                    PushEffectAction();
                    score = 16;
                    break;
                case BunEffect.Cage:
                case BunEffect.Wood:
                case BunEffect.Wall:
                case BunEffect.Bug:
                case BunEffect.Grass:
                case BunEffect.Guid:
                case BunEffect.Mud:
                    break;
                default:
                    Log("HitOther");
                    break;
            }

            // Called even when the score is still 0. The second argument is true here, as in
            // ExchangeOnCompleted, and false in every other scoring call in this class.
            BunTableController.Instance.GetScoreLogic(score, true);
        }
        // Reset on every tap that passes the two early returns, whether or not the cell acted.
        LoadingController.lastMoveTime = 0;
        #endregion

    }

    /// <summary>
    /// Sets play status to Waiting and turns this cell into an empty plain cell in Died, so
    /// OnBunDied tidies it on the next frame. It then launches one "mask ball 17" effect from
    /// column 0 to column 7 of this row, and a second from column 7 back to column 0 of a
    /// neighbouring row. The grid controller drives both balls: the first through a direct call,
    /// the second as a coroutine.
    /// </summary>
    public void PushEffectAction()
    {
        int neighbourRow = Row;
        LoadingController.gameStatus.playStatus = PlayStatus.Waiting;

        Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
        Status = BunState.Died;
        SetBunImage();

        GridCell gcLeft = BunTableController.Instance.GetGridCellByXY(0, Row);
        GridCell gcRight = BunTableController.Instance.GetGridCellByXY(7, Row);

        Vector3 toDirLeft = gcLeft.Bun.transform.position;
        Vector3 targetDirLeft = gcRight.Bun.transform.position;

        Vector3 positionIntervalLeft = new Vector3(0, 0, -5);
        Vector3 scaleLeft = new Vector3(20, 20, 20);

        GameObject goEffectBallLeft = Resources.Load("mask ball 17") as GameObject;
        GameObject goBallLeft = Instantiate(goEffectBallLeft);
        goBallLeft.transform.position = toDirLeft;
        goBallLeft.transform.position += positionIntervalLeft;
        goBallLeft.transform.localScale = scaleLeft;
        goBallLeft.SetActive(true);

        BunTableController.Instance.DoPushEffectFromLeft(goBallLeft, targetDirLeft, Col, Row);
        // The neighbouring row is Row − 1, or Row + 1 when Row is 0: Row 4 gives 3 and Row 0 gives
        // 1.
        if (neighbourRow - 1 >= 0)
        {
            neighbourRow -= 1;
        }
        else
        {
            neighbourRow += 1;
        }
        GridCell gcNeighbourRight = BunTableController.Instance.GetGridCellByXY(7, neighbourRow);
        GridCell gcNeighbourLeft = BunTableController.Instance.GetGridCellByXY(0, neighbourRow);
        if (gcNeighbourRight != null)
        {
            Vector3 toDirRight = gcNeighbourRight.Bun.transform.position;
            Vector3 targetDirRight = gcNeighbourLeft.Bun.transform.position;

            Vector3 positionIntervalRight = new Vector3(0, 0, -5);
            Vector3 scaleRight = new Vector3(20, 20, 20);

            GameObject goEffectBallRight = Resources.Load("mask ball 17") as GameObject;
            GameObject goBallRight = Instantiate(goEffectBallRight);
            goBallRight.transform.position = toDirRight;
            goBallRight.transform.position += positionIntervalRight;
            goBallRight.transform.localScale = scaleRight;
            goBallRight.SetActive(true);

            StartCoroutine(BunTableController.Instance.DoPushEffectFromRight(goBallRight, targetDirRight,Col, neighbourRow));
        }
    }

    /// <summary>
    /// Repeats every frame until the game enters Play. It then draws the cell, settles it in Yes
    /// without touching runingBunCount (the Status setter skips Born), and scores any group
    /// CheckBrother finds around it.
    /// </summary>
    public void OnBunBorn()
    {
        if (LoadingController.gameStatus.playStatus == PlayStatus.Play)
        {
            SetBunImage();
            Status = BunState.Yes;
            BunTableController.Instance.GetScoreLogic(BunTableController.Instance.CheckBrother(this), false);
        }
    }

    /// <summary>
    /// Glides the cell to TargetPosition. OnRebornMoveCompleted then sets Reborned, whose handler
    /// settles the cell, checks it for groups and hides the back animation.
    /// </summary>
    public void OnBunReborn()
    {
        SetBunImage();
        Status = BunState.Reborning;
        MoveToPosition(this, targetPosition, BunState.Reborn);
    }
    public void OnBunReborned()
    {
        Status = BunState.Yes;
        BunTableController.Instance.GetScoreLogic(BunTableController.Instance.CheckBrother(this), false);
        SetBackAnimActive(false);
    }

    /// <summary>
    /// This handler never leaves Empty, so the image is refreshed every frame. While the game is
    /// loading, the cell is also shrunk to almost nothing.
    /// </summary>
    public void OnBunEmpty()
    {
        if (LoadingController.gameStatus.playStatus == PlayStatus.Loading)
        {
            transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
        }
        SetBunImage();
    }

    /// <summary>
    /// Turns this cell into a locked Bug. OnBunYes uses this to spread a bug into a neighbouring
    /// cell.
    /// </summary>
    public void OnBunBug()
    {
        Type = new TypeSet(BunEffect.Bug, BunType.Other, BunAction.Locked, 0);
        SetBunImage();
        Status = BunState.Yes;
    }

    /// <summary>
    /// Runs every frame while settled. When LoadingController.checkBugAfterHit is 1, each Bug cell
    /// asks GetBugSonCell for a cell to spread into. The first one that gets a cell sends it to Bug
    /// and resets the flag to 0, so one spread happens per raise of the flag.
    /// </summary>
    public void OnBunYes()
    {
        if (Type.Effect == BunEffect.Bug && LoadingController.checkBugAfterHit == 1)
        {
            GridCell gridCell = BunTableController.Instance.GetBugSonCell(Col, Row);
            if (gridCell != null)
            {
                gridCell.Bun.Status = BunState.Bug;
                LoadingController.checkBugAfterHit = 0;
            }
        }

        if (Type.Effect == BunEffect.Bombo_T_Shape || Type.Effect == BunEffect.Bombo_Five)
            UpdateRoateBackAnim();

    }

    /// <summary>
    /// Cage and Wood lose one layer per hit, for example Count 3 becomes Count 2 and stays locked.
    /// At Count 1 or below, the hit counts once toward the game target and the cell becomes a
    /// movable plain bun that keeps its colour, then it is checked for groups. Either way the image
    /// is redrawn and a snow effect is spawned 7 units lower in z at scale 4.
    /// </summary>
    public void OnBunCageUnlock()
    {
        if (Type.Effect == BunEffect.Cage || Type.Effect == BunEffect.Wood)
        {
            if (Type.Count > 1)
            {
                Type = new TypeSet(Type.Effect, Type.Set, BunAction.Locked, Type.Count - 1);
                Status = BunState.Yes;
            }
            else
            {
                Log("UnlockA");
                if (Type.Effect == BunEffect.Cage)
                {
                    BunTableController.Instance.SetGameTarget(BunEffect.Cage, 1);
                }
                if (Type.Effect == BunEffect.Wood)
                {
                    BunTableController.Instance.SetGameTarget(BunEffect.Wood, 1);
                }
                Type = new TypeSet(BunEffect.Bun, Type.Set, BunAction.Move, 0);
                Status = BunState.Yes;
                BunTableController.Instance.GetScoreLogic(BunTableController.Instance.CheckBrother(this), false);
                Log("UnlockB");
            }
            SetBunImage();

            Vector3 positionInterval = new Vector3(0, 0, -2);
            Vector3 localScale = this.transform.localScale;
            positionInterval += new Vector3(0, 0, -5);
            localScale = new Vector3(4f, 4f, 4f);

            string strExplosion = "Explosion_Snow";
            GameObject goEffect = Resources.Load(strExplosion) as GameObject;
            GameObject go = Instantiate(goEffect);
            go.transform.position = this.transform.position;
            go.transform.position += positionInterval;
            go.transform.localScale = localScale;
            go.SetActive(true);
            Destroy(go, Const.TimeEffectDestoryDelay);
        }
    }

    public void OnBunCounterDecrease()
    {
        // A Counter with Count above 0 shows a snow effect, switches its action to Move with the
        // same Count and settles; Count is not lowered here. At Count 0 or below, the cell is
        // shrunk away through AniDestroyBun, ending in Died and then OnBunDied.
        if (Type.Effect == BunEffect.Counter)
        {

            if (Type.Count > 0)
            {
                UnityEngine.Debug.Log(">>>>>>>>>>>>>>>>>>>>>");
                Vector3 positionInterval = new Vector3(0, 0, -2);
                Vector3 localScale = this.transform.localScale;
                positionInterval += new Vector3(0, 0, -5);
                localScale = new Vector3(4f, 4f, 4f);

                string strExplosion = "Explosion_Snow";
                GameObject goEffect = Resources.Load(strExplosion) as GameObject;
                GameObject go = Instantiate(goEffect);
                go.transform.position = this.transform.position;
                go.transform.position += positionInterval;
                go.transform.localScale = localScale;
                go.SetActive(true);
                Destroy(go, Const.TimeEffectDestoryDelay);

                Type = new TypeSet(Type.Effect, Type.Set, BunAction.Move, Type.Count);

                Status = BunState.Yes;
                SetBunImage();
            }
            else
            {
                Status = BunState.Dieing;
                AniDestroyBun(this, 0.0001f, Const.TimeByRemoveBun);
            }
        }
    }

    public void OnBunGuidSkin()
    {
        // Only locked Grass and Guid react. Count above 1 drops by one and the cell settles. At
        // Count 1 the cell is shrunk away, and OnBunDied then sees Count 1 and counts it toward
        // the target. For any other cell nothing changes, and the handler runs again on the next
        // frame.
        if (Type.Action == BunAction.Locked)
        {
            if (Type.Effect == BunEffect.Grass || Type.Effect == BunEffect.Guid)
            {
                if (Type.Count > 1)
                {
                    Type = new TypeSet(Type.Effect, Type.Set, BunAction.Locked, Type.Count - 1);
                    SetBunImage();
                    Status = BunState.Yes;
                }
                else
                {
                    Status = BunState.Dieing;
                    AniDestroyBun(this, 0.0001f, Const.TimeByRemoveBun);

                }
            }
        }
    }

    public void OnBunDie()
    {
        // Obstacles are redirected first: Grass and Guid to Skin, Cage and Wood to Unlock, Counter
        // to Decrease. That also keeps the Status == Die check below from destroying them, so
        // their own handlers run on the next frame instead.
        if (Type.Effect == BunEffect.Grass || Type.Effect == BunEffect.Guid)
        {
            Status = BunState.Skin;
        }

        if (Type.Effect == BunEffect.Cage || Type.Effect == BunEffect.Wood)
        {
            Status = BunState.Unlock;

            BunTableController.Instance.PlayUnlock();
        }

        if (Type.Effect == BunEffect.Counter)
        {
            Status = BunState.Decrease;
        }

        // Every cell returned by GetNextCells is also hit. Bug and Mud neighbours go straight to
        // Died, and all others go to Skin.
        var nextCells = BunTableController.Instance.GetNextCells(Col, Row);

        for (int i = 0; i < nextCells.Count; i++)
        {
            GridCell gc = nextCells[i] as GridCell;
            if (gc.Type.Effect == BunEffect.Bug || gc.Type.Effect == BunEffect.Mud)
            {
                gc.Bun.Status = BunState.Died;
            }
            else
            {
                gc.Bun.Status = BunState.Skin;
            }
        }

        // Only these effects can be destroyed here. Four-in-a-line specials clear their row or
        // column, while five and T specials clear both, each adding its score. Counter is in the
        // list but has already left Die above.
        if (Type.Effect == BunEffect.Bun || Type.Effect == BunEffect.Bombo_Four_V || Type.Effect == BunEffect.Bombo_Four_H || Type.Effect == BunEffect.Bombo_Five || Type.Effect == BunEffect.Bombo_T_Shape || Type.Effect == BunEffect.Bomb || Type.Effect == BunEffect.Colour || Type.Effect == BunEffect.Cross || Type.Effect == BunEffect.Push || Type.Effect == BunEffect.Second || Type.Effect == BunEffect.Step || Type.Effect == BunEffect.Score || Type.Effect == BunEffect.Counter || Type.Effect == BunEffect.Pet)
        {
            switch (Type.Effect)
            {
                case BunEffect.Bombo_Four_H:
                    BunTableController.Instance.PlayDismissFour();
                    BunTableController.Instance.GetScoreLogic(BunTableController.Instance.KillRow(Row), false);
                    break;
                case BunEffect.Bombo_Four_V:
                    BunTableController.Instance.PlayDismissFour();
                    BunTableController.Instance.GetScoreLogic(BunTableController.Instance.KillCol(Col), false);
                    break;
                case BunEffect.Bombo_Five:
                    BunTableController.Instance.GetScoreLogic(BunTableController.Instance.KillCol(Col), false);
                    BunTableController.Instance.GetScoreLogic(BunTableController.Instance.KillRow(Row), false);
                    break;
                case BunEffect.Bombo_T_Shape:
                    BunTableController.Instance.GetScoreLogic(BunTableController.Instance.KillCol(Col), false);
                    BunTableController.Instance.GetScoreLogic(BunTableController.Instance.KillRow(Row), false);
                    break;
            }

            // Still being in Die means no redirect happened. RemoveBack clears the back of the
            // cell, and the shrink animation runs, ending in Died.
            if (Status == BunState.Die)
            {
                BunTableController.Instance.RemoveBack(Col, Row);
                Status = BunState.Dieing;
                AniDestroyBun(this, 0.0001f, Const.TimeByRemoveBun);
            }

        }

        SetBackAnimActive(false);
    }

    /// <summary>
    /// Finishes a destroyed or hit cell. Each block either reports an obstacle toward the game
    /// target or applies a special's reward, then resets the cell to an empty plain bun, so later
    /// blocks stop matching. Grass and Guid count only at Count 1, Mud above 1 loses one count and
    /// stays Mud, a Counter above 0 is kept, and Cage and Wood are left unchanged. Finally the cell
    /// settles, redraws and shows a score label for LoadingController.bunScore at its screen
    /// position.
    /// </summary>
    public void OnBunDied()
    {
        if (Type.Count == 1)
        {
            if (Type.Effect == BunEffect.Grass || Type.Effect == BunEffect.Guid)
            {
                BunTableController.Instance.SetGameTarget(Type.Effect, 1);
                Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);


            }
        }

        if (Type.Effect == BunEffect.Bug)
        {
            BunTableController.Instance.SetGameTarget(BunEffect.Bug, 1);
            Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
        }

        if (Type.Effect == BunEffect.Mud)
        {
            if (Type.Count > 1)
            {
                Type = new TypeSet(Type.Effect, Type.Set, BunAction.Locked, Type.Count - 1);
            }
            else
            {
                BunTableController.Instance.SetGameTarget(BunEffect.Mud, 1);
                Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
            }
        }

        if (Type.Effect == BunEffect.Pet)
        {
            BunTableController.Instance.SetGameTarget(BunEffect.Pet, 1);
            Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
        }

        if (Type.Effect == BunEffect.Counter)
        {
            if (Type.Count <= 0)
            {
                BunTableController.Instance.PlayBlockturn();
                BunTableController.Instance.SetGameTarget(BunEffect.Counter, 1);
                Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
            }


        }

        if (Type.Effect == BunEffect.Second)
        {
            // Bonus cells add their Count to both Total and Rest when the game target is of the
            // matching kind. For example, a Second cell with Count 5 under a Time target raises
            // Rest from 20 to 25. Under any other target kind the cell is simply cleared.
            if (LoadingController.gameTarget.Set == TargetSet.Time)
            {
                BunTableController.Instance.PlayTimeadded();

                Target tmp = LoadingController.gameTarget;
                tmp.Total += Type.Count;
                tmp.Rest += Type.Count;
                LoadingController.gameTarget = tmp;

            }
            Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
        }

        if (Type.Effect == BunEffect.Step)
        {
            if (LoadingController.gameTarget.Set == TargetSet.Move)
            {
                Target tmp = LoadingController.gameTarget;
                tmp.Total += Type.Count;
                tmp.Rest += Type.Count;
                LoadingController.gameTarget = tmp;
            }
            Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
        }

        if (Type.Effect == BunEffect.Score)
        {
            BunTableController.Instance.PlayScoreadded();

            Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
        }

        // Bomb, Cross, Colour and Push cells fire their grid effect only when Count is 0. The
        // Cross sound plays either way.
        if (Type.Effect == BunEffect.Bomb)
        {
            if (Type.Count == 0)
            {
                BunTableController.Instance.GetScoreLogic(BunTableController.Instance.SetGridCellBomb(Col, Row), false);
            }
            Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
        }

        if (Type.Effect == BunEffect.Cross)
        {
            BunTableController.Instance.PlayElectricity();
            if (Type.Count == 0)
            {
                BunTableController.Instance.GetScoreLogic(BunTableController.Instance.SetGridCellCross(Col, Row), false);
            }
            Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
        }

        if (Type.Effect == BunEffect.Colour)
        {
            if (Type.Count == 0)
            {
                BunTableController.Instance.GetScoreLogic(BunTableController.Instance.SetGridCellColour(Col, Row), false);
            }
            Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
        }
        if (Type.Effect == BunEffect.Push)
        {
            if (Type.Count == 0)
            {
                BunTableController.Instance.GetScoreLogic(BunTableController.Instance.SetGridCellPush(Col, Row), false);
            }
            Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
        }

        if (Type.Effect == BunEffect.Bun)
        {
            Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
        }

        Status = BunState.Yes;
        SetBunImage();
        BunLabelBarController.Instance.AddScoreLabel(GameLevelController.Instance.GameCamera.WorldToScreenPoint(this.transform.position), (int)LoadingController.bunScore, 0, false);
        SetBackAnimActive(false);
    }

    /// <summary>
    /// Starts a fall to TargetPosition. isDown blocks taps until the landing bounce, which
    /// isNewDown starts on the next Update, clears it again. OnFallMoveCompleted then moves the
    /// cell on to Falled.
    /// </summary>
    public void OnBunFall()
    {
        Status = BunState.Falling;
        MoveToPosition(this, TargetPosition, BunState.Fall);
        LoadingController.isDown = true;
        isNewDown = true;
    }

    public void OnBunFalling()
    {
    }

    public void OnBunFalled()
    {
        // A Pet that ends up in row 0 is sent to PetFlyToTarget at its screen position and then
        // dies. Any other cell settles and is checked for groups.
        if (Row == 0 && Type.Effect == BunEffect.Pet)
        {
            if (Tag != null && Tag.Equals("shark"))
            {
                UnityEngine.Debug.Log("OnBunFalled");
            }
            UnityEngine.Debug.Log("333333333333333");
            BunLabelBarController.Instance.PetFlyToTarget(GameLevelController.Instance.GameCamera.WorldToScreenPoint(this.transform.position));
            Status = BunState.Die;
        }
        else
        {
            Status = BunState.Yes;
            BunTableController.Instance.GetScoreLogic(BunTableController.Instance.CheckBrother(this), false);
        }
    }

    /// <summary>
    /// Same flow as OnBunFall, but it finishes through OnLeftMoveCompleted in Lefed, whose handler
    /// settles the cell and checks it for groups.
    /// </summary>
    public void OnBunLeft()
    {
        Status = BunState.Lefting;
        MoveToPosition(this, TargetPosition, BunState.Left);
        isNewDown = true;
        LoadingController.isDown = true;
    }
    public void OnBunLefting()
    {

    }
    public void OnBunLefted()
    {
        Status = BunState.Yes;
        BunTableController.Instance.GetScoreLogic(BunTableController.Instance.CheckBrother(this), false);
    }

    public void OnVShake()
    {
        // Shakes the cell for 0.7 s. The named callback then settles it and clears its column (V),
        // its row (H), or the 3×3 block around TargetBun (L).
        this.Status = BunState.VShaking;
        shakeMe("OnVShakeCompleted");
    }
    public void OnHShake()
    {
        this.Status = BunState.VShaking;
        shakeMe("OnHShakeCompleted");
    }

    /// <summary>
    /// 移动炸弹效果
    /// </summary>
    public void OnLShake()
    {
        this.Status = BunState.LShaking;
        shakeMe("OnLShakeCompleted");
    }

    public void OnRebuild()
    {
        // Same as OnBunBorn: waits for Play, then draws the cell, settles it and scores its
        // groups.
        if (LoadingController.gameStatus.playStatus == PlayStatus.Play)
        {
            SetBunImage();
            Status = BunState.Yes;
            BunTableController.Instance.GetScoreLogic(BunTableController.Instance.CheckBrother(this), false);
        }
    }

    /****************************iTweenMethod*****************************/

    // ends a landing bounce (and its input lock), which would hold the bun where it landed
    public void StopBounce()
    {
        // Called by each method here that starts a move, scale-down or gather tween:
        // MoveToPosition, AniDestroyBun, ExchangeWithPosition and GatherTo. The first bounce
        // (isdonghua) is left running.
        if (isDownAni)
        {
            isDownAni = LoadingController.isDown = false;
            size = 0;
            transform.localScale = new Vector3(baseScaleX, baseScaleY, baseScaleZ);
        }
    }

    /// <summary>
    /// Moves a cell along a straight three-point path (start, midpoint, target) with linear easing
    /// over Const.TimeByMoveToPosition. The completion callback is chosen from the requested state,
    /// and unknown states fall back to MoveOnCompleted, which just settles. The callback goes to
    /// this object with the moved object as its argument, and the fall sound plays for every move.
    /// </summary>
    void MoveToPosition(SpriteBun me, Vector3 target, BunState status)
    {
        StopBounce();
        Vector3 start = me.transform.position;

        Vector3 end = target;

        Vector3[] hPath = new Vector3[3];
        hPath[0] = start; //第一个坐标   
        hPath[1] = (start + end) / 2; //中间坐标   
        hPath[2] = end; //第三个坐标   

        Hashtable ht = new Hashtable();
        ht.Add("Time", Const.TimeByMoveToPosition);
        ht.Add("LoopType", iTween.LoopType.none);
        ht.Add("EaseType", iTween.EaseType.linear);
        switch (status)
        {
            case BunState.Fall:
                ht.Add("OnComplete", "OnFallMoveCompleted");
                break;
            case BunState.Left:
                ht.Add("OnComplete", "OnLeftMoveCompleted");
                break;
            case BunState.Reborn:
                ht.Add("OnComplete", "OnRebornMoveCompleted");
                break;
            default:
                ht.Add("OnComplete", "MoveOnCompleted");
                break;
        }
        ht.Add("OnCompleteTarget", this.gameObject);
        ht.Add("OnCompleteParams", me.transform.gameObject);
        ht.Add("path", hPath);
        iTween.MoveTo(me.transform.gameObject, ht);
        BunTableController.Instance.PlayFallDown();
    }

    /// <summary>
    /// The three move callbacks read the SpriteBun from the passed object and advance its state, so
    /// the matching handler runs on the next Update.
    /// </summary>
    void OnRebornMoveCompleted(GameObject go)
    {
        SpriteBun bun = go.GetComponent<SpriteBun>();
        bun.Status = BunState.Reborned;
    }

    void OnFallMoveCompleted(GameObject go)
    {
        SpriteBun bun = go.GetComponent<SpriteBun>();
        bun.Status = BunState.Falled;
    }
    void OnLeftMoveCompleted(GameObject go)
    {
        SpriteBun bun = go.GetComponent<SpriteBun>();
        bun.Status = BunState.Lefed;
    }
    void MoveOnCompleted(GameObject go)
    {
        Status = BunState.Yes;
    }
    /// <summary>
    /// Spawns an explosion chosen from the cell's type, then shrinks the cell away. The checks run
    /// in order: later ones overwrite the prefab name, while z offsets add up from a base of −2.
    /// For example, Bomb ends at z −27 with scale 80 and "BombExplosion", and Counter, Wood and
    /// Cage end at z −12 with scale 4.
    /// </summary>
    void AniDestroyBun(SpriteBun bun, float scale, float time)
    {
        if (null == bun)
        {
            return;
        }
        bun.StopBounce();
        string strExplosion = string.Empty;

        Vector3 toDir = bun.transform.position;
        Vector3 positionInterval = new Vector3(0, 0, -2);
        Vector3 localScale = this.transform.localScale;
        strExplosion = "Explosion_Snow";
        if (bun.Type.Effect == BunEffect.Bomb)
        {

            strExplosion = "BombExplosion";
            positionInterval += new Vector3(0, 0, -25);
            localScale = new Vector3(80, 80, 80);
        }
        if (bun.Type.Effect == BunEffect.Bombo_T_Shape || bun.Type.Effect == BunEffect.Cross || bun.Type.Effect == BunEffect.Bombo_Five)
        {
            strExplosion = "BigCrossThunder";
            positionInterval += new Vector3(0, 0, -5);
            localScale = new Vector3(3f, 3f, 3f);
            BunTableController.Instance.PlayBombexplosionFive();
        }
        // Line specials centre their effect differently: the horizontal one on
        // GetRowCenterPosition for this row, the vertical one at the cell's x with y set to 0.
        if (bun.Type.Effect == BunEffect.Bombo_Four_H)
        {
            BunTableController.Instance.PlayBombexplosionFive();
            strExplosion = "BigHorziontal";
            toDir = BunTableController.Instance.GetRowCenterPosition(Row);
            positionInterval += new Vector3(0, 0, 0);
            localScale = new Vector3(3f, 5f, 3f);
        }
        if (bun.Type.Effect == BunEffect.Bombo_Four_V)
        {
            BunTableController.Instance.PlayBombexplosionFive();
            strExplosion = "BigVertical";
            toDir.y = 0;
            positionInterval += new Vector3(0, 0, 0);
            localScale = new Vector3(5f, 3f, 3f);
        }
        if (bun.Type.Effect == BunEffect.Counter || bun.Type.Effect == BunEffect.Wood || bun.Type.Effect == BunEffect.Cage)
        {
            strExplosion = "Explosion_Snow";
            positionInterval += new Vector3(0, 0, -10);
            localScale = new Vector3(4f, 4f, 4f);

        }
        // A Colour cell in one of the five listed colours uses "Ballon". Any other Colour cell
        // keeps the snow prefab, at scale 6.
        if (bun.Type.Effect == BunEffect.Colour)
        {
            positionInterval += new Vector3(0, 0, -10);
            localScale = new Vector3(6f, 6f, 6f);
            switch (bun.Type.Set)
            {
                case BunType.Red:
                case BunType.Purple:
                case BunType.Blue:
                case BunType.Orange:
                case BunType.Green:
                    strExplosion = "Ballon";
                    break;

            }

        }

        if (bun.Type.Effect == BunEffect.Pet)
        {
            positionInterval += new Vector3(0, 0, -10);
            strExplosion = "ring_red";
        }

        if (bun.Type.Effect == BunEffect.Guid || bun.Type.Effect == BunEffect.Grass || bun.Type.Effect == BunEffect.Bug)
        {
            positionInterval += new Vector3(0, 0, -10);
            strExplosion = "ring_ice";
        }
        // A plain Bun picks a flare prefab by its colour and uses 1.2 times this cell's current
        // scale. Any other Set keeps "Explosion_Snow".
        if (bun.type.Effect == BunEffect.Bun)
        {
            switch (bun.Type.Set)
            {
                case BunType.Blue:
                    strExplosion = "NumberFlare 7";
                    localScale *= 1.2f;
                    break;
                case BunType.Green:
                    strExplosion = "NumberFlare 5";
                    localScale *= 1.2f;
                    break;
                case BunType.Purple:
                    strExplosion = "NumberFlare 8";
                    localScale *= 1.2f;
                    break;
                case BunType.Red:
                    strExplosion = "NumberFlare 6";
                    localScale *= 1.2f;
                    break;
                case BunType.Orange:
                    strExplosion = "NumberFlare 3";
                    localScale *= 1.2f;
                    break;
                case BunType.Yellow:
                    strExplosion = "NumberFlare 2";
                    localScale *= 1.2f;
                    break;
            }
        }
        // Line, five and T specials are turned back into Effect Bun in place, because OnBunDied
        // has no block for them and only its Bun block resets the cell. This reads this cell's
        // Type rather than bun's; every caller in this class passes this.
        if (Type.Effect == BunEffect.Bombo_Four_H || Type.Effect == BunEffect.Bombo_Four_V || Type.Effect == BunEffect.Bombo_Five || Type.Effect == BunEffect.Bombo_T_Shape)
        {
            Type.Effect = BunEffect.Bun;
        }
        GameObject goEffect = Resources.Load(strExplosion) as GameObject;
        GameObject go = Instantiate(goEffect);
        go.transform.position = toDir;
        go.transform.position += positionInterval;
        go.transform.localScale = localScale;

        go.SetActive(true);
        Destroy(go, Const.TimeEffectDestoryDelay);
        // Scales the cell to the given scale on all axes with an ease-in cubic curve over the
        // given time. AniDestroyBunCompleted then sets it to Died.
        Hashtable ht = new Hashtable();
        ht.Add("Time", time);
        ht.Add("LoopType", iTween.LoopType.none);
        ht.Add("EaseType", iTween.EaseType.easeInCubic);
        ht.Add("OnComplete", "AniDestroyBunCompleted");
        ht.Add("OnCompleteTarget", this.gameObject);
        ht.Add("OnCompleteParams", bun.gameObject);
        ht.Add("Scale", new Vector3(scale, scale, scale));
        iTween.ScaleTo(bun.gameObject, ht);

    }

    void AniDestroyBunCompleted(GameObject go)
    {
        SpriteBun bun = go.GetComponent<SpriteBun>();
        bun.Status = BunState.Died;
    }

    /// <summary>
    /// Spawns "NumberFlare2" at the cell, 2 units lower in z and at 1.6 times the cell's scale, and
    /// removes it after Const.TimeEffectDestoryDelay. SetBunImage calls this whenever it draws a
    /// line, five or T special.
    /// </summary>
    public void GatherEffect()
    {
        string strExplosion = "NumberFlare2";
        Vector3 toDir = this.gameObject.transform.position;
        Vector3 positionInterval = new Vector3(0, 0, -2);
        Vector3 localScale = this.transform.localScale * 1.6f;

        GameObject goEffect = Resources.Load(strExplosion) as GameObject;
        GameObject go = Instantiate(goEffect);
        go.transform.position = toDir;
        go.transform.position += positionInterval;
        go.transform.localScale = localScale;
        go.SetActive(true);
        Destroy(go, Const.TimeEffectDestoryDelay);
    }

    /// <summary>
    /// Same steps as GatherEffect.
    /// </summary>
    public void GatherEffectFive()
    {
        string strExplosion = "NumberFlare2";
        Vector3 toDir = this.gameObject.transform.position;
        Vector3 positionInterval = new Vector3(0, 0, -2);
        Vector3 localScale = this.transform.localScale * 1.6f;

        GameObject goEffect = Resources.Load(strExplosion) as GameObject;
        GameObject go = Instantiate(goEffect);
        go.transform.position = toDir;
        go.transform.position += positionInterval;
        go.transform.localScale = localScale;
        go.SetActive(true);
        Destroy(go, Const.TimeEffectDestoryDelay);
    }

    /// <summary>
    /// Builds the sprite name from Type, lowercases it and switches BunSprite to it; any corner
    /// label goes through SetBunFaceImage. For example, a Red Mud gives "bun_red", a Red Counter
    /// with Count 3 gives "counter_red" with face "3", and a Red Step with Count 2 gives "bun_red"
    /// with face "step_2". A Blue Bombo_Four_H gives "bun_blue_bombo_four_h". The floor sprite is
    /// reset to "bun_effect_tip" on every call.
    /// </summary>
    public void SetBunImage()
    {
        #region
        string imageName = string.Empty;
        string faceImageName = string.Empty;
        Change2DTkImage(BunEffectFloor, "bun_effect_tip");

        switch (Type.Effect)
        {

            case BunEffect.Mud:
                imageName = "Bun_" + Type.Set;
                break;
            case BunEffect.Counter:
                imageName = "Counter_" + Type.Set;
                faceImageName = string.Empty;
                if (Type.Count > 0)
                {
                    faceImageName = Type.Count.ToString();
                }
                break;
            case BunEffect.Second:
            case BunEffect.Score:
            case BunEffect.Step:
                imageName = "Bun_" + Type.Set;
                faceImageName = Type.Effect.ToString();
                if (Type.Count > 0)
                {
                    faceImageName += "_" + Type.Count;
                }
                break;
            case BunEffect.Bombo_T_Shape:
            case BunEffect.Bombo_Five:
                imageName = "Bun_" + Type.Set;
                // Five and T specials also show the "bun_gather" back animation beneath the cell.
                Change2DTkImageAtBun(BunBackAnim, "bun_gather");
                SetBackAnimActive(true);
                GatherEffect();
                break;
            case BunEffect.Bombo_Four_H:
            case BunEffect.Bombo_Four_V:
                imageName = "Bun_" + Type.Set + "_" + Type.Effect;
                GatherEffect();
                break;
            default:
                // The default name is Effect, then Set, then Count when above 0, so a Red Cage
                // with Count 2 gives "cage_red_2". A cell whose Set is Other uses its action
                // instead of a colour, and a Locked one is drawn as "bun_empty" with the empty
                // frame background. Coloured cells get the "bun_bg" frame.
                imageName = Type.Effect.ToString();
                if (Type.Set == BunType.Other)
                {
                    imageName += "_" + Type.Action;
                    if (Type.Action.ToString().Equals("Locked"))
                    {
                        imageName = "bun_empty";
                        BunTableController.Instance.setFrameBg(Col,Row, SpriteBunFrame.BUN_BAKC_EMPTY);
                    }
                }
                else
                {
                    imageName += "_" + Type.Set;
                    BunTableController.Instance.SetFrameType(Col, Row, "bun_bg");
                }
                if (Type.Count > 0)
                {
                    imageName += "_" + Type.Count;
                }
                break;
        }

        imageName = imageName.ToLower();
        faceImageName = faceImageName.ToLower();

        if (null == BunSprite)
        {
            BunSprite = gameObject.GetComponent<tk2dSprite>();
        }
        if (null != BunSprite)
        {
            BunSprite.SwitchCollectionAndSprite(BunSprite.collection, BunSprite.GetSpriteIdByName(imageName));
        }
        BunSprite.color = new Color(255, 255, 255, 254);
        SetBunFaceImage(faceImageName);
        #endregion
    }

    /// <summary>
    /// Shows a corner label from the sprite's own collection; an empty name shows "bun_empty". When
    /// CornerSprite is unset it falls back to the tk2dSprite on this object, the same component
    /// BunSprite falls back to.
    /// </summary>
    void SetBunFaceImage(string imageName)
    {
        #region
        if (null == CornerSprite)
        {
            CornerSprite = gameObject.GetComponent<tk2dSprite>();
        }
        if (null != CornerSprite)
        {
            if (imageName.Equals(String.Empty))
            {
                imageName = "bun_empty";
            }
            switch (imageName)
            {
                case null:
                    CornerSprite.color = new Color(255, 255, 255, 0);
                    break;
                default:
                    Vector3 toDir = CornerSprite.transform.position;
                    CornerSprite.transform.position = new Vector3(toDir.x, toDir.y, toDir.z);
                    CornerSprite.SwitchCollectionAndSprite(CornerSprite.collection, CornerSprite.GetSpriteIdByName(imageName));
                    CornerSprite.color = new Color(255, 255, 255, 254);
                    break;
            }
        }
        #endregion
    }

    /// <summary>
    /// Switches the given sprite to the named image, using "bun_empty" for an empty name. It does
    /// nothing when BunEffectFloor is unset, whichever sprite is passed.
    /// </summary>
    void Change2DTkImage(tk2dSprite tkSprite, String imageName)
    {
        #region
        if (null == BunEffectFloor)
        {
            return;
        }
        if (imageName.Equals(String.Empty))
        {
            imageName = "bun_empty";
        }
        switch (imageName)
        {
            case null:
                tkSprite.color = new Color(255, 255, 255, 0);
                break;
            default:
                Vector3 toDir = this.gameObject.transform.position;

                tkSprite.SwitchCollectionAndSprite(tkSprite.collection, tkSprite.GetSpriteIdByName(imageName));
                tkSprite.color = new Color(255, 255, 255, 254);
                break;
        }
        #endregion
    }
    /// <summary>
    /// Like Change2DTkImage, but it also places the sprite 1 unit below this cell and 1 unit lower
    /// in z, at 2.65 times the cell's scale.
    /// </summary>
    void Change2DTkImageAtBun(tk2dSprite tkSprite, String imageName)
    {
        #region
        if (null == BunEffectFloor)
        {
            return;
        }
        if (imageName.Equals(String.Empty))
        {
            imageName = "bun_empty";
        }
        switch (imageName)
        {
            case null:
                tkSprite.color = new Color(255, 255, 255, 0);
                break;
            default:
                Vector3 toDir = this.gameObject.transform.position;
                Vector3 localScale = this.transform.localScale;

                tkSprite.transform.position = new Vector3(toDir.x, toDir.y-1f, toDir.z-1f);
                tkSprite.transform.localScale = localScale *  2.65f;
                tkSprite.SwitchCollectionAndSprite(tkSprite.collection, tkSprite.GetSpriteIdByName(imageName));
                tkSprite.color = new Color(255, 255, 255, 254);
                break;
        }
        #endregion
    }

    /// <summary>
    /// Shakes this cell with iTween for 0.7 s and calls the named method when done. The amount is 5
    /// units vertically only for "OnVShakeCompleted", and 5 units horizontally for any other name.
    /// </summary>
    public void shakeMe(string onComplete)
    {
        Vector3 vec;
        vec = new Vector3();
        if (onComplete.Equals("OnVShakeCompleted"))
        {
            vec = new Vector3(0, 5, 0);
        }
        else
        {
            vec = new Vector3(5, 0, 0);
        }

        UnityEngine.Debug.Log(onComplete);
        Hashtable ht = new Hashtable();
        ht.Add("Time", 0.7f);
        ht.Add("LoopType", iTween.LoopType.none);
        ht.Add("Amount", vec);
        ht.Add("OnComplete", onComplete);
        ht.Add("OnCompleteTarget", gameObject);
        ht.Add("OnCompleteParams", gameObject);

        iTween.ShakePosition(gameObject, ht);
    }

    void OnVShakeCompleted(GameObject go)
    {
        Status = BunState.Yes;
        BunTableController.Instance.GetScoreLogic(BunTableController.Instance.KillCol(Col), false);
    }
    void OnHShakeCompleted(GameObject go)
    {
        Status = BunState.Yes;
        BunTableController.Instance.GetScoreLogic(BunTableController.Instance.KillRow(Row), false);
    }
    void OnLShakeCompleted(GameObject go)
    {
        Status = BunState.Yes;
        // Kill3X3 is centred on TargetBun, not on this cell.
        BunTableController.Instance.GetScoreLogic(BunTableController.Instance.Kill3X3(this.targetBun), false);
    }

    void OnExchange()
    {
        // Starts a 0.2 s swap toward TargetBun that stays there. OnReExchange starts one that goes
        // there and comes back; both finish in ExchangeOnCompleted.
        Status = BunState.Exchanging;
        ExchangeWithPosition(0.2f, this, this.TargetBun, true);
    }

    void ExchangeWithPosition(float time, SpriteBun me, SpriteBun target, bool isSuccess)
    {
        StopBounce();
        Vector3 start = me.transform.position;

        Vector3 end = target.transform.position;
        Vector3[] hPath = null;
        // 判断是否或许成功  
        if (isSuccess)
        {
            // Only me is tweened; target supplies the end point.
            hPath = getOncePath(me, target);
        }
        else
        {
            hPath = getTwicePath(me, target);
        }
        Hashtable ht = new Hashtable();
        ht.Add("Time", time);
        ht.Add("LoopType", iTween.LoopType.none);
        ht.Add("EaseType", iTween.EaseType.linear);

        ht.Add("OnComplete", "ExchangeOnCompleted");
        ht.Add("OnCompleteTarget", this.gameObject);
        ht.Add("OnCompleteParams", me.transform.gameObject);
        ht.Add("path", hPath);

        iTween.MoveTo(me.transform.gameObject, ht);


    }

    /// <summary>
    /// After either kind of swap, including one that returned the cell to its start, a Pet now in
    /// row 0 is sent to PetFlyToTarget and dies. Any other cell settles and scores its groups with
    /// the true flag.
    /// </summary>
    void ExchangeOnCompleted(GameObject go)
    {
        print("sdfdf");
        this.Status = BunState.Yes;
        if (this.Row == 0 && this.Type.Effect == BunEffect.Pet)
        {
            BunLabelBarController.Instance.PetFlyToTarget(GameLevelController.Instance.GameCamera.WorldToScreenPoint(this.transform.position));
            this.Status = BunState.Die;
            if (Tag != null && Tag.Equals("shark"))
            {
                UnityEngine.Debug.Log("ExchangeOnCompleted");
            }
        }
        else
        {
            BunTableController.Instance.GetScoreLogic(BunTableController.Instance.CheckBrother(this), true);
        }
    }

    void OnReExchange()
    {
        Status = BunState.Exchanging;
        ExchangeWithPosition(0.2f, this, this.TargetBun, false);
    }

    Vector3[] getOncePath(SpriteBun me, SpriteBun target)
    {

        Vector3 start = me.transform.position;

        Vector3 end = target.transform.position;
        Vector3[] hPath = new Vector3[3];
        hPath[0] = start; //第一个坐标   
        hPath[1] = (start + end) / 2; //中间坐标   
        hPath[2] = end; //第三个坐标                 

        return hPath;
    }
    Vector3[] getTwicePath(SpriteBun me, SpriteBun target)
    {

        Vector3 start = me.transform.position;

        Vector3 end = target.transform.position;
        // The five points go out to the target through the midpoint and back the same way. Start
        // (0,0) and target (10,0) give (0,0), (5,0), (10,0), (5,0), (0,0).
        Vector3[] hPath = new Vector3[5];
        hPath[0] = start; //第一个坐标   
        hPath[1] = (start + end) / 2; //中间坐标   
        hPath[2] = end; //第三个坐标   
        hPath[3] = hPath[1];
        hPath[4] = start;
        return hPath;
    }

    /*收集优化*/
    void OnGather()
    {
        // Slides the cell to TargetBun over 0.5 s and removes the back under its cell at once.
        // OnGatherComplete then shrinks it, returns it to OriginalPosition and leaves it settled
        // with no colour.
        this.Status = BunState.Gathering;
        GatherTo();
        BunTableController.Instance.RemoveBack(this.Col, this.Row);
    }

    void OnGathered()
    {
        // Settles the cell and clears its colour in place, without the move or shrink of
        // OnGatherComplete. The Type setter is not used, so the grid is not told.
        this.Status = BunState.Yes;
        this.Type.Set = BunType.Empty;

    }


    public void GatherTo()
    {
        StopBounce();
        // Saving the current position lets OnGatherComplete restore it. The path runs from here
        // through the midpoint to TargetBun's position with linear easing.
        this.originalPosition = this.transform.position;

        Vector3 start = this.transform.position;

        Vector3 end = TargetBun.transform.position;
        Vector3[] hPath = new Vector3[3];
        hPath[0] = start; //第一个坐标   
        hPath[1] = (start + end) / 2; //中间坐标   
        hPath[2] = end; //第三个坐标   

        Hashtable ht = new Hashtable();
        ht.Add("Time", 0.5f);
        ht.Add("LoopType", iTween.LoopType.none);
        ht.Add("EaseType", iTween.EaseType.linear);
        ht.Add("OnComplete", "OnGatherComplete");
        ht.Add("OnCompleteTarget", this.gameObject);
        ht.Add("OnCompleteParams", this.transform.gameObject);
        ht.Add("path", hPath);

        iTween.MoveTo(this.transform.gameObject, ht);
    }

    public void OnGatherComplete()
    {
        // The cell is hidden by a near-zero scale rather than deactivated, then moved back to
        // where GatherTo started.
        this.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
        this.transform.position = originalPosition;
        this.Status = BunState.Yes;
        this.Type.Set = BunType.Empty;
    }



    public void ShowHello(BunEffect effect)
    {
        // Only line specials get a corner hint: a coloured cell shows "<Set>_4h" or "<Set>_4v",
        // for example "Red_4h". Five, T and other effects change nothing.
        switch (effect)
        {
            case BunEffect.Bombo_Five:
                break;
            case BunEffect.Bombo_T_Shape:
                break;


            //横消
            case BunEffect.Bombo_Four_H:
                if (this.Type.Set > BunType.Empty)
                {
                    this.SetBunFaceImage(this.Type.Set.ToString() + "_4h");
                }
                break;


            //竖消
            case BunEffect.Bombo_Four_V:
                if (this.Type.Set > BunType.Empty)
                {
                    this.SetBunFaceImage(this.Type.Set.ToString() + "_4v");
                }
                break;
        }
    }

    #region 添加显示半透明背景图
    public void SetBackFloorActive(bool active)
    {
        // Both toggles dereference their sprite, so BunEffectFloor and BunBackAnim must be
        // assigned before these are called.
        this.BunEffectFloor.gameObject.SetActive(active);
    }

    public void SetBackAnimActive(bool active)
    {
        this.BunBackAnim.gameObject.SetActive(active);
    }

    public void UpdateRoateBackAnim()
    {
    }

    #endregion


    /// <summary>
    /// 工具使用时，减少数量
    /// </summary>
    public void ConsumeToolByEffect(BunEffect effect)
    {
        // Spends one of the matching stored tool through a new CoinDbo: Bomb, Cross, Colour and
        // Push use KEY_TOOL_BOMB, KEY_TOOL_THUNDER, KEY_TOOL_BALLOON and KEY_TOOL_BULLDOZER. Any
        // other effect spends nothing.
        CoinDbo cd = new CoinDbo();
       switch (effect)
        {
            case BunEffect.Bomb:
               cd.ConsumeTool(CoinDbo.KEY_TOOL_BOMB, 1);
                break;

           case BunEffect.Cross:
               cd.ConsumeTool(CoinDbo.KEY_TOOL_THUNDER, 1);
                break;

           case BunEffect.Colour:
               cd.ConsumeTool(CoinDbo.KEY_TOOL_BALLOON, 1);
                break;

           case BunEffect.Push:
               cd.ConsumeTool(CoinDbo.KEY_TOOL_BULLDOZER, 1);
                break;

            default:
                break;
        }
    }

    public BunEffect GetEffectByName(string name)
    {
        // Anything that is not one of the four shop item names yields Bun, which OnTouchEvent
        // treats as no tool. The name is dereferenced by Equals, and OnTouchEvent checks for null
        // before calling.
        if (name.Equals(GuiDrag.SHOP_ITEM_1))
        {
            return BunEffect.Bomb;
        }
        else if (name.Equals(GuiDrag.SHOP_ITEM_2))
        {
            return BunEffect.Cross;
        }
        else if (name.Equals(GuiDrag.SHOP_ITEM_3))
        {
            return BunEffect.Colour;
        }

        else if (name.Equals(GuiDrag.SHOP_ITEM_4))
        {
            return BunEffect.Push;
        }

        else
        {
            return BunEffect.Bun;
        }
    }

   
}
