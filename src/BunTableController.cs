/*
 * Drives the match board on screen: one MonoBehaviour instance holds object pools for bun, frame,
 * corner and effect sprites, turns the GameSizeItem grid into world positions, and spawns the
 * sprites for each cell into the grid owned by its GameLogic. The expected order is
 * SetGameTableSize to fill GridPos, then ShowGameTable to lay out frames and pick types, then
 * StartGameTable to spawn buns with their child sprites. Each frame, Update reads shared static
 * state on LoadingController, such as play status, running bun count, row indices and the rocket
 * flag. From that state it triggers falls, board scrolling, bottom refills and a hint after five
 * idle seconds. Effect handlers mark the cells GameLogic returns as dying and report counts back
 * for scoring, while one-line wrappers forward to GameLogic and the Play methods fire clips
 * through the attached AudioSource.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Other code reaches it through the static Instance set in Awake. Most board state lives in
/// gameLogic and in static fields on LoadingController, so this component mostly maps that state to
/// sprites, sounds and tweens.
/// </summary>
public class BunTableController : MonoBehaviour {
	public GameObject bunPrefab;
	public GameObject bunFramePrefab;
	public GameObject bunCorner;
	public GameObject effectTypeA;
	public GameObject effectType;
	public GameObject effectStageClear;	
	public GameObject effectFlame;	
	public GameObject effectExplode;		
	public Color setColor;
	
	/// <summary>
	/// Holds screen pixels, not world units, and is computed in SetGameTableSize. It only becomes a
	/// world position when GridPos is filled.
	/// </summary>
	private float posLeft;		// 横坐标原点
	private float posBottom;	// 纵坐标原点
	private GameLogic gameLogic = new GameLogic ();	// 游戏逻辑处理
	/// <summary>
	/// Screen height divided by the 800-pixel reference height: an 800-pixel screen gives 1.0 and a
	/// 1600-pixel one gives 2.0.
	/// </summary>
	private float normalScale = 1.0f;	// 缩放比例
	/// <summary>
	/// World position of each cell centre, indexed [column, row] with row 0 at the bottom. It is
	/// sized for the largest board, so smaller boards leave the extra entries unused.
	/// SetGameTableSize fills it and every CreateNew...WithGridXY helper reads it, so it must be
	/// filled before ShowGameTable or StartGameTable runs.
	/// </summary>
	private Vector3[,] GridPos = new Vector3[Const.MAX_COLS_COUNT, Const.MAX_ROWS_COUNT];
	
	private float time = 0f;

	/// <summary>
	/// Reference layout for a 480x800 screen. SetGameTableSize overwrites the grid width, column,
	/// row and type counts and the scale vector from the current GameSizeItem. Because these are
	/// static, other code reads the active board size through them; GetAttackTargetList, for
	/// example, loops over normalGridColumnCount.
	/// </summary>
	public static float normalScreenWidth = 480f;
	public static float normalScreenHeight = 800f;
	public static float normalGridWidth = 60f;
	public static int normalGridColumnCount = 8;
	public static int normalGridRowCount = 9;
	public static int normalBunTypeCount = 5;
	public static Vector3 normalScaleVector3 = new Vector3(0.25f, 0.25f, 0.25f);

	/****
	 *创建泡泡超级池
	 */
	protected GameObjectPool poolSpriteBun;
	/// <summary>
	/// The corner pool also supplies the two effect-back sprites that StartGameTable creates per
	/// cell and the wrong-hit marks, so it serves three spawns per cell plus marks.
	/// </summary>
	protected GameObjectPool poolSpriteFrame;
	protected GameObjectPool poolSpriteCorner;
	protected GameObjectPool poolEffectTypeA;
	protected GameObjectPool poolEffectTypeB;
	/// <summary>
	/// Looked up lazily by FindOneBunWithPosition from the object named Camera-UIRoot3D-Front; the
	/// raycast itself goes through the game camera.
	/// </summary>
	private Camera myFrontCamera;	
	
	/*
	 *  音乐播放
	 * 
	 * */
	private float volume = 1;
	/// <summary>
	/// Every Play method writes this into the AudioSource before its one-shot. Start sets volume to
	/// 0 or 1 from the isMuted preference, so muting silences every effect clip alike.
	/// </summary>
	public float maxDistance = 500f;
	/// <summary>
	/// Clips are assigned in the Inspector, one per Play method below.
	/// </summary>
	public AudioClip audioClipGameStart;
	public AudioClip audioClipCoins;
	public AudioClip audioClipCoins1;
	public AudioClip audioClipCoins2;
	public AudioClip audioClipButton;
	public AudioClip audioClipBombexplosion;
	public AudioClip audioClipBlockturn;
	public AudioClip audioClipScoreadded;
	public AudioClip audioClipTimeadded;	
	public AudioClip audioClipElectricity;	
	public AudioClip audioClipDiggerRolling;	
	public AudioClip audioClipTargetboard;	
	public AudioClip audioClipTargetboardUp;	
	public AudioClip audioClipRollingAward;		
	public AudioClip audioClipBlockshint;		
	public AudioClip audioClipBlocksmatched;		
	public AudioClip audioClipBoosterfire;		
	public AudioClip audioClipBoostergain;		
	public AudioClip audioClipUnlock;		
	public AudioClip audioClipRocketReady;		
	public AudioClip audioClipRocketFly;		
	public AudioClip audioClipRocketExplosion;		
	public AudioClip audioClipSwap;	

	public AudioClip audioClipLaser;
	public AudioClip audioClipBlockSelect;
	public AudioClip audioClipGather1;
	public AudioClip audioClipGather2;
	public AudioClip audioClipDismissFour;
	
	public AudioClip audioFallDown;
	public AudioClip audioClipBoFive;

	public AudioClip audioIce;
	

	/// <summary>
	/// Resetting maxDistance on every call matters because PlayBombexplosionFive and PlayIce raise
	/// it a hundredfold, and the next ordinary sound would otherwise keep that larger range.
	/// </summary>
	public void PlayDismissFour()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipDismissFour, volume);
	}
	public void PlayGather1()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipGather1, volume);
	}
	public void PlayGather2()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipGather2, volume);
	}
	public void PlayBlockSelect()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipBlockSelect, volume);
	}
	public void PlayLaser()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipLaser, volume);
	}


	public void PlaySwap()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipSwap, volume);
	}	
	public void PlayRocketReady()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipRocketReady, volume);
	}
	public void PlayRocketExplosion()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipRocketExplosion, volume);
	}
	public void PlayRocketFly()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipRocketFly, volume);
	}
	public void PlayGameStart()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipGameStart, volume);
	}

	public void PlayCoins()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipCoins, volume);
	}
	public void PlayCoins1()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipCoins1, volume);
	}
	public void PlayCoins2()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipCoins2, volume);
	}

	public void PlayButton()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipButton, volume);
	}	
	public void PlayBombexplosion()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipBombexplosion, volume);
		Debug.Log ("sdfdf");
	}
	public void PlayBlockturn()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipBlockturn, volume);
	}
	public void PlayScoreadded()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipScoreadded, volume);
	}
	public void PlayTimeadded()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipTimeadded, volume);
	}
	public void PlayElectricity()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipElectricity, volume);
	}
	public void PlayDiggerRolling()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipDiggerRolling, volume);
	}	
	public void PlayTargetboard()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipTargetboard, volume);
	}	
	public void PlayTargetboardUp()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipTargetboardUp, volume);
	}	
	public void PlayRollingAward()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipRollingAward, volume);
	}
	public void PlayBlockshint()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipBlockshint, volume);
	}		
	public void PlayBlocksmatched()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipBlocksmatched, volume);
	}		
	public void PlayBoosterfire()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipBoosterfire, volume);
	}		
	public void PlayBoostergain()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipBoostergain, volume);
	}
	public void PlayUnlock()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioClipUnlock, volume);
	}
	public void PlayFallDown()
	{
		audio.maxDistance = maxDistance;	
		audio.PlayOneShot (audioFallDown, volume);
	}
	/// <summary>
	/// Scales maxDistance by 100 and volume by 1000, unlike the other Play methods. When muted,
	/// volume is 0 and 0 times 1000 is still 0, so the clip stays silent.
	/// </summary>
	public void PlayBombexplosionFive()
	{
		audio.maxDistance = maxDistance * 100f;	
		audio.PlayOneShot (audioClipBoFive, volume* 1000f);
	}

	/// <summary>
	/// Uses the same boosted distance and volume as PlayBombexplosionFive, so muting still yields
	/// 0.
	/// </summary>
	public void PlayIce()
	{
		audio.maxDistance = maxDistance * 100f;	
		audio.PlayOneShot (audioIce, volume* 1000f);
	}

	/// <summary>
	/// Stays null until the first controller runs Awake, so anything reading Instance before that
	/// gets null.
	/// </summary>
	private static BunTableController instance = null;
	public static BunTableController Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// Unity runs every Awake in a loaded scene before any Start, so the pools exist before other
	/// objects can call into the table from their Start.
	/// </summary>
	void Awake () 
	{
		//如果当前单例存在并且不是自己，那么自己就删除，保证只有一个单例在场景中
		if (instance != null && instance != this) { 
			// Destroy(this) removes only this component, not its GameObject. The early return
			// keeps the duplicate from building its own pools or replacing the instance.
			Destroy (this); 
			return;
		} 
		
		//保存自己到instance
		instance = this;
		
		// The bun pool starts at twice the maximum cell count; for example, 8 columns by 9 rows
		// gives 144. That leaves room for the extra buns CreateNewBunWithPos spawns during push
		// effects. The frame and corner pools start at one per cell, and the two effect pools at
		// 64 each.
		poolSpriteBun = new GameObjectPool(bunPrefab, (uint)(Const.MAX_COLS_COUNT*Const.MAX_ROWS_COUNT*2), null, true);
		poolSpriteFrame = new GameObjectPool(bunFramePrefab, (uint)(Const.MAX_COLS_COUNT*Const.MAX_ROWS_COUNT), null, true);
		poolSpriteCorner = new GameObjectPool(bunCorner, (uint)(Const.MAX_COLS_COUNT*Const.MAX_ROWS_COUNT), null, true);
		poolEffectTypeA = new GameObjectPool(effectTypeA, (uint)(8*8), null, true);		
		poolEffectTypeB = new GameObjectPool(effectType, (uint)(8*8), null, true);
	}

	/**************音乐*************/
	void  Start (){
		LoadingController.comboNumber = 0;
		if (PlayerPrefs.GetInt ("isMutedBg") == 1) {
						audio.Play ();
				} else {
						audio.Pause ();
				}

		if (PlayerPrefs.GetInt ("isMuted") == 0) {
						volume = 1;
				} else {
						volume = 0;
				}

		PlayGameStart();

	}

	#region GameGrid
	protected GridCell[,] GridCells = new GridCell[Const.MAX_COLS_COUNT, Const.MAX_ROWS_COUNT];
	public GridCell[,] GameGrid {
		get {
			return GridCells;
		}
	}
	#endregion
	
	// Update is called once per frame
	void Update () {
		// 游戏如果不在运行状态,则跳过;
		if (LoadingController.gameStatus.playStatus != PlayStatus.Play) {
			// Only PlayStatus.Play advances the board. The Waiting and Moving states, set by table
			// setup, scrolling and push effects, freeze falls, refills and the idle timer.
			return;
		}
		if (Time.time - time > 1) {
			time = Time.time;
		}
		// Counts idle seconds. After five of them a hint is requested and the counter restarts
		// from zero.
		LoadingController.lastMoveTime = LoadingController.lastMoveTime + Time.deltaTime;
			//自动检查下落
		if (LoadingController.runingBunCount == 0) {
			// Falls are checked only while no bun is animating, so the grid is not changed under a
			// running move.
			CheckTableBunFall ();
		}
		// 刷新屏幕
		if (LoadingController.runingBunCount == 0 && LoadingController.gameSize.rows > Const.SCREEN_ROWS_COUNT) {
			// Scrolling applies only to boards with more rows than the screen shows.
			ScrollTableScreen ();	// 刷新屏幕
		}
		// A local copy lets an active rocket count as idle without touching the shared
		// runingBunCount. Whenever rocketFlag is 1, the count is forced to 0 and the flag is
		// cleared in the same frame, so the override lasts one frame.
		int runingCount = LoadingController.runingBunCount;
		if (runingCount != 0 && LoadingController.rocketFlag == 1) {
			runingCount = 0;
		}
			if (runingCount == 0 && LoadingController.rocketFlag == 1){
						LoadingController.rocketFlag = 0;
				}
		// Bottom refill runs only on boards exactly one screen tall, which are the boards that
		// never scroll.
		if (runingCount == 0 && LoadingController.gameSize.rows == Const.SCREEN_ROWS_COUNT) {
			CheckTableBunEmpty ();	// 查空底部泡泡,升空泡泡
		}
		if (LoadingController.lastMoveTime >= 5) {
			SetTipsShow();
			LoadingController.lastMoveTime = 0;			
		}
	}
	/// <summary>
	/// Finds the board by name on each call; that object needs an Animation component with a clip
	/// named ShowBunTable.
	/// </summary>
	public void gameAnimation(){
		GameObject bunTable = GameObject.Find ("BunTable");	
		Animation tableAnimation = bunTable.GetComponent<Animation> ();		
		tableAnimation.Play("ShowBunTable");		
	}
	/// <summary>
	/// 初始化设置游戏大小
	/// </summary>
	public void SetGameTableSize (GameSizeItem curSize) {
		// Waiting keeps Update from driving falls and refills while the table is being rebuilt.
		LoadingController.gameStatus.playStatus = PlayStatus.Waiting;

		gameLogic.GameSize = curSize;
		
		// Writing the statics lets other classes read the current board size without a reference
		// to this instance.
		normalGridWidth = curSize.gridWidth;
		normalGridColumnCount = curSize.columns;
		normalGridRowCount = curSize.rows;
		normalBunTypeCount = curSize.bunTypeCount;
		
		// Worked example: on a 960x1600 screen normalScale is 2. With gridWidth 60 and 8 columns
		// the board is 960 pixels wide, so posLeft is (960-960)/2 + 60 = 60, the centre of the
		// first column.
		normalScale = Screen.height/normalScreenHeight;			
		posLeft = (Screen.width-normalGridWidth*normalGridColumnCount*normalScale)/2 + normalGridWidth*normalScale/2;
		// Row 0 sits one scaled cell above the board-bottom offset from GameLevelController, which
		// is also scaled.
		posBottom = normalGridWidth*normalScale+(GameLevelController.Instance.normalBoardBottomPos*normalScale);
		normalScaleVector3 = new Vector3(curSize.bunScale,curSize.bunScale,curSize.bunScale);
		for (int i=0; i<normalGridColumnCount; i++) {
			for (int j=0; j<normalGridRowCount; j++) {
				float tmpX = posLeft + i*normalGridWidth*normalScale;
				float tmpY = posBottom + j*normalGridWidth*normalScale;
				// Screen pixels become world points through the game camera, using this object's z
				// as the depth, so that camera must exist before this call.
				GridPos [i, j] = GameLevelController.Instance.GameCamera.ScreenToWorldPoint (new Vector3 (tmpX, tmpY, gameObject.transform.position.z));
			}
		}		
	}
	
	/// <summary>
	/// 显示游戏表格,初始化表格任务
	/// </summary>
	public void ShowGameTable () {
		for (int col=0; col<normalGridColumnCount; col++) {
			for (int row=0; row<normalGridRowCount; row++) {	
				// Buns are marked Born and frame links are cleared before the pools are disabled,
				// so no cell keeps pointing at a frame that is about to be recycled.
				if (null != gameLogic.GameGrid [col, row].Bun) {
					gameLogic.GameGrid [col, row].Bun.Status = BunState.Born;
				}
				if (null != gameLogic.GameGrid [col, row].Frame) {
					gameLogic.GameGrid [col, row].Frame = null;	
				}
				
				
			}			
		}		

		// Every pooled bun, frame and corner is hidden, and buns are also reset to an empty type,
		// so a restart begins from a blank pool.
		poolSpriteBun.ForEach(DisableGameObject, false);
		poolSpriteFrame.ForEach(DisableGameObject, false);		
		poolSpriteCorner.ForEach(DisableGameObject, false);
		
		for (int i=0; i<normalGridColumnCount; i++) {			
			for (int j=0; j<normalGridRowCount; j++) {
				// Creates one frame per cell at 5% above the bun scale. CreateNewFrameWithGridXY
				// also stores the frame in its grid cell, which SetFrameType and RemoveBack rely
				// on.
				GameObject go = CreateNewFrameWithGridXY (i, j);					
				go.transform.localScale = new Vector3(normalScaleVector3.x*1.05f, normalScaleVector3.y*1.05f, normalScaleVector3.z*1.05f);
				go.GetComponent<SpriteBunFrame> ().setFrameBackground (SpriteBunFrame.BUN_BAKC_EMPTY);					
			}
		}
		
		// Types are chosen after the frames exist; StartGameTable then copies them from the grid
		// onto the buns.
		gameLogic.InitTableBunTypes ();
	}
	
	/// <summary>
	/// 游戏正式开始
	/// </summary>
	public void StartGameTable () {
		// Collects the buns that may receive a temporary tool: those with a type set above Other
		// that are not Locked.
		System.Collections.Generic.List<SpriteBun> temp = new System.Collections.Generic.List<SpriteBun> ();

		for (int i=0; i<normalGridColumnCount; i++) {			
			for (int j=0; j<normalGridRowCount; j++) {
				// Each cell gets a bun whose type comes from the grid chosen in ShowGameTable, and
				// the grid keeps a reference back to that bun.
				GameObject go = CreateNewBunWithGridXY (i, j);					
				SpriteBun bun = go.GetComponent<SpriteBun>();
				bun.Type 	= gameLogic.GameGrid[i,j].Type;
				bun.Status 	= BunState.Born;			
				bun.Col 	= i;
				bun.Row 	= j;
				gameLogic.GameGrid[i,j].Bun = bun;
				gameLogic.GameGrid[i,j].Bun.transform.localScale = normalScaleVector3;
				if (bun.Type.Set > BunType.Other && bun.Type.Action != BunAction.Locked) {
					temp.Add(bun);
				}


				// Each bun carries three children from the corner pool: the corner mark, the
				// BunEffectFloor sprite and the BunBackAnim sprite. Parenting them to the bun
				// makes them follow its moves.
				GameObject goCorner = CreateNewCornerWithGridXY (i, j);
				goCorner.transform.localScale = normalScaleVector3*2;
				goCorner.transform.parent = bun.transform;
				gameLogic.GameGrid[i,j].Bun.CornerSprite = goCorner.GetComponent<tk2dSprite>();

				Vector3 bunPos = bun.transform.localPosition;
				GameObject bunEffectBack = CreateNewBunEffectBackWithGridXY(i, j);
				bunEffectBack.transform.localScale = normalScaleVector3*1.2f;
				// The floor sprite sits one unit deeper in z than the bun. The back animation sits
				// two units deeper and is offset 0.3 left and 0.85 up.
				bunEffectBack.transform.localPosition = new Vector3(bunPos.x, bunPos.y, bunPos.z + 1);
				bunEffectBack.transform.parent = bun.transform;
				bun.BunEffectFloor = bunEffectBack.GetComponent<tk2dSprite>();
				bun.BunEffectFloor.gameObject.SetActive(false);
	
				GameObject backAnim = CreateNewBunEffectBackWithGridXY(i, j);
				backAnim.transform.localScale = normalScaleVector3*1.25f;
				backAnim.transform.localPosition = new Vector3(bunPos.x - 0.3f, bunPos.y + 0.85f, bunPos.z + 2);
				backAnim.transform.parent = bun.transform;
				bun.BunBackAnim = backAnim.GetComponent<tk2dSprite>();
				bun.SetBackAnimActive(false);

			}
		}


		StartCoroutine (LoadTableToFullScreenWithDelay ());	// 延迟加载表格到全屏

		// Tools are applied only after every cell has its bun, so the list holds every eligible
		// bun on the board.
		TempToolAdd (temp);
	}

	/// <summary>
	/// Spends at most one of each stored temporary tool, in this order. The step tool adds 2 to the
	/// game target's Rest. The T tool gives one random eligible bun the T-shaped bomb effect. The
	/// bomb tool turns a random bun into a Cross bun. The Count check comes before ConsumeTool, so
	/// with an empty list no tool is consumed.
	/// </summary>
	public void TempToolAdd(System.Collections.Generic.List<SpriteBun> temp){
		CoinDbo data = new CoinDbo();	
		if (temp.Count > 0 && data.ConsumeTool(CoinDbo.KEY_TEMP_TOOL_STEP, 1))
		{
			LoadingController.gameTarget.Rest += 2;
		}

		if (temp.Count > 0 && data.ConsumeTool(CoinDbo.KEY_TEMP_TOOL_T, 1))
		{
			System.Random ran = new System.Random();
			int indx = ran.Next(0, temp.Count);
			temp[indx].Type.Effect = BunEffect.Bombo_T_Shape;
			// Removing the chosen bun keeps the bomb tool from landing on the same one.
			temp.RemoveAt(indx);
		}

		if (temp.Count > 0 && data.ConsumeTool(CoinDbo.KEY_TEMP_TOOL_BOMB, 1))
		{
			System.Random ran = new System.Random();
			int indx = ran.Next(0, temp.Count);
			temp[indx].Type = new TypeSet(BunEffect.Cross, BunType.Other, BunAction.Move);
			temp[indx].Status = BunState.Born;
		}

		temp.Clear();

	}
	
	/// <summary>
	/// 滚动游戏屏幕
	/// </summary>
	public void ScrollTableScreen () {
		// Scrolls only when the highest occupied row from GameLogic differs from the stored
		// maxRowIndex and at least one of the two reaches screen height.
		int newRowIndex = gameLogic.CheckTableMaxRow ();
		if (LoadingController.maxRowIndex >= Const.SCREEN_ROWS_COUNT || newRowIndex >= Const.SCREEN_ROWS_COUNT) {
			if (LoadingController.maxRowIndex != newRowIndex) {


				GameObject go = GameObject.Find ("BunTable");
				Vector3 pos = go.transform.position;
		 		// Clamping to screen height keeps the board from scrolling below its starting
		 		// position.
		 		if(newRowIndex < Const.SCREEN_ROWS_COUNT){
					newRowIndex = Const.SCREEN_ROWS_COUNT;
				}
				// Worked example: with 9 screen rows, a stored max of 14 and a new max of 11, rows
				// is 3. maxRowIndex becomes 11, curRowIndex becomes 2 and the board moves up three
				// bun heights. If the new max is higher, rows clamps to 0 and only the indices
				// change.
				int rows = LoadingController.maxRowIndex-newRowIndex;
				if (rows < 0) {
					rows = 0;
				}
				
				LoadingController.maxRowIndex 	= newRowIndex;
				int curRowIndex = newRowIndex-Const.SCREEN_ROWS_COUNT;
				if (curRowIndex < 0) {
					curRowIndex = 0;	
				}
				LoadingController.curRowIndex = curRowIndex;
				
				if (rows > 0) {
					float addNum = LoadingController.bunHeight * (float)rows;
					Vector3 target = new Vector3(pos.x, pos.y+addNum, pos.z);
					// Moving blocks Update until MoveOnCompleted sets Play again.
					LoadingController.gameStatus.playStatus = PlayStatus.Moving;
					MoveToPosition(go, target, 0);
				}
			}
		}
	}

	/// <summary>
	/// Runs after delay seconds to clear one cell as the bulldozer passes. An out-of-range
	/// coordinate yields null and nothing happens. A push cell becomes an empty bun. The cell then
	/// dies and scores one through GetScoreLogic only if it is still in GameLogic's push set for
	/// that position.
	/// </summary>
	IEnumerator PushBunDie(float delay , int x, int y) {		
		yield return new WaitForSeconds(delay);
		GridCell cell = GetGridCellByXY(x, y);
		if (cell != null) {
			if(cell.Type.Effect == BunEffect.Push){
				cell.Bun.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 1);
			}
			if(gameLogic.GetPushCell(x, y).Contains(cell)){
				cell.Bun.Status = BunState.Die;
				GetScoreLogic(1, false);
			}
		} 
	}

	/// <summary>
	/// Spawns a bulldozer bun as a child of go so it rides the tween. It schedules one PushBunDie
	/// per column in row y, left to right, matching the linear move of go to target over
	/// TimePushMove. When the tween ends, OnPushMoved destroys go and sets play back to Play.
	/// </summary>
	public void DoPushEffectFromLeft(GameObject go, Vector3 target, int no, int y) {
		GameObject bulldozer = Instance.CreateNewBunWithPos(go.transform.position);
		SpriteBun bulldozerBun = bulldozer.GetComponent<SpriteBun>();
		bulldozerBun.Status = BunState.Moving;
		bulldozerBun.Type = new TypeSet( BunEffect.Push, BunType.Other, BunAction.Locked );
		tk2dSprite bg = bulldozerBun.GetComponent<tk2dSprite>();
		bg.SwitchCollectionAndSprite(bg.collection, bg.GetSpriteIdByName("push_move_left"));		
		bulldozerBun.transform.position = go.transform.position;
		bulldozerBun.transform.localScale = normalScaleVector3*1.3f;
		bulldozerBun.transform.parent = go.transform;
		// Example: with TimePushMove 0.8 and 8 columns, column i dies at i*0.1 seconds.
		float deltaTime = Const.TimePushMove/Const.MAX_COLS_COUNT;
		for (int i=0;i<Const.MAX_COLS_COUNT;i++) {
			float time = i*deltaTime;
			StartCoroutine(PushBunDie(time, i, y));
		}

		Vector3 posA = go.transform.position;
		Vector3 posB = target;
		// The midpoint lies on the straight line, so the path stays straight and linear easing
		// keeps the speed even, in step with the column timings.
		Vector3[] path = new Vector3[3];
		path[0] = posA;
		path[1] = (posA+posB)/2;
		path[2] = posB;

		Hashtable pathHash = new Hashtable();		
		pathHash.Add("Time",Const.TimePushMove);
		pathHash.Add("LoopType",iTween.LoopType.none);
		pathHash.Add("EaseType",iTween.EaseType.linear);
		pathHash.Add("OnComplete","OnPushMoved");
		pathHash.Add("OnCompleteTarget", gameObject);
		pathHash.Add("OnCompleteParams", go);
		pathHash.Add("Path", path);

		// http://itween.pixelplacement.com/documentation/index.html
		iTween.MoveTo(go, pathHash);
	}

	/// <summary>
	/// Waits one full TimePushMove before starting, so it begins that much later than a left pass
	/// started in the same frame. Column i dies after (7-i) steps, so column 7 goes first and
	/// column 0 last; the rest matches DoPushEffectFromLeft.
	/// </summary>
	public IEnumerator DoPushEffectFromRight(GameObject go, Vector3 target, int no, int y) {		
		yield return new WaitForSeconds(Const.TimePushMove);
		GameObject pushKing = Instance.CreateNewBunWithPos(go.transform.position);
		SpriteBun bulldozer = pushKing.GetComponent<SpriteBun>();

		bulldozer.Status = BunState.Moving;
		bulldozer.Type = new TypeSet( BunEffect.Push, BunType.Other, BunAction.Locked );

		tk2dSprite bg = bulldozer.GetComponent<tk2dSprite>();
		bg.SwitchCollectionAndSprite(bg.collection, bg.GetSpriteIdByName("push_move_right"));		
		bulldozer.transform.position = go.transform.position;
		bulldozer.transform.localScale = normalScaleVector3*1.3f;
		bulldozer.transform.parent = go.transform;
		float deltaTime = Const.TimePushMove/Const.MAX_COLS_COUNT;
		for (int i=7; i>=0; i--) {
			float time = (7-i)*deltaTime;
			StartCoroutine(PushBunDie(time, i, y));
		}

		Vector3 posA = go.transform.position;
		Vector3 posB = target;
		Vector3[] path = new Vector3[3];
		path[0] = posA;
		path[1] = (posA+posB)/2;
		path[2] = posB;

		Hashtable pathHash = new Hashtable();		
		pathHash.Add("Time",Const.TimePushMove);
		pathHash.Add("LoopType",iTween.LoopType.none);
		pathHash.Add("EaseType",iTween.EaseType.linear);
		pathHash.Add("OnComplete","OnPushMoved");
		pathHash.Add("OnCompleteTarget", gameObject);
		pathHash.Add("OnCompleteParams", go);
		pathHash.Add("Path", path);

		// http://itween.pixelplacement.com/documentation/index.html
		iTween.MoveTo(go, pathHash);
	}
	
	/// <summary>
	/// Called by iTween by name. DestroyImmediate also removes the bulldozer child, and setting
	/// Play lets Update resume.
	/// </summary>
	public void OnPushMoved(GameObject go) {
		Object.DestroyImmediate(go);
		LoadingController.gameStatus.playStatus = PlayStatus.Play;
	}
	
	/// <summary>
	/// 移动到屏幕某个坐标
	/// </summary>
	public void MoveToPosition (GameObject go, Vector3 target, float delay) {
		// Uses the same three-point linear path as the push moves, lasting TimeByMoveToScreen
		// after delay. MoveOnCompleted is the callback that restores Play.
		Vector3 posA = go.transform.position;
		Vector3 posB = target;		
		Vector3[] path = new Vector3[3];
		path[0] = posA;
		path[1] = (posA+posB)/2;
		path[2] = posB;
		Hashtable pathHash = new Hashtable();		
		pathHash.Add("Time",Const.TimeByMoveToScreen);
		pathHash.Add("Delay",delay);
		pathHash.Add("LoopType",iTween.LoopType.none);
		pathHash.Add("EaseType",iTween.EaseType.linear);
		pathHash.Add("OnComplete","MoveOnCompleted");
		pathHash.Add("OnCompleteTarget", gameObject);
		pathHash.Add("OnCompleteParams", go);
		pathHash.Add("path", path);
		// http://itween.pixelplacement.com/documentation/index.html
		iTween.MoveTo(go, pathHash);
		// The rolling sound is timed independently of the tween and plays 2.8 seconds after this
		// call, not when the move completes.
		StartCoroutine(PlayRollingAwardSound());
	}
	private IEnumerator PlayRollingAwardSound() {
				yield return new WaitForSeconds (2.8f);
				PlayRollingAward();
		}
	
	/// <summary>
	/// 移动完成
	/// </summary>
	private void MoveOnCompleted (GameObject go) {
		// Called by iTween through the OnComplete name. Cell positions are reset before Play is
		// set, so Update resumes only after the reset.
		gameLogic.CellPosReset ();
		LoadingController.gameStatus.playStatus = PlayStatus.Play;		
	}
	
	/// <summary>
	/// 设置golike类型的背景setFrameBg(int x, int y, string imageName)
	/// </summary>
	public void SetFrameType (int x, int y, string imageName) {
		// The cell's Frame must already exist, so call this only after ShowGameTable has created
		// frames.
		gameLogic.GameGrid [x, y].Frame.setFrameBackground (imageName);
	}
	
	/// <summary>
	/// 时间泡泡的背景
	/// </summary>
	public void setFrameBg(int x, int y, string imageName){
		// Unlike SetFrameType, this stores the image name and sets the frame to Born instead of
		// applying the background at once.
		gameLogic.GameGrid [x, y].Frame.ImageName = imageName;
		gameLogic.GameGrid[x, y].Frame.State = BunFrameState.Born;
	}

	public void RemoveBack(int col, int row) {
		gameLogic.GameGrid[col, row].Frame.RemoveBack();
	}

	/// <summary>
	/// When GameLogic returns a hint group, each bun is flagged isTishi, LoadingController.isDown
	/// is set and the hint sound plays once. A null or empty result makes GameLogic rebuild the
	/// table instead.
	/// </summary>
	public void SetTipsShow() {
		System.Collections.Generic.List<GridCell> cells = gameLogic.TipsShow();
		if (null != cells && cells.Count > 0) {
			foreach (GridCell cell in cells) {
				Vector3 pos = cell.Bun.transform.position;
				Vector3[] path = new Vector3[5];	
				path[0] = cell.Bun.transform.position;
				path[2] = new Vector3(pos.x, pos.y+15 , pos.z);
				path[1] = (path[0]+path[2])/2;
				path[3] = path[1];
				path[4] = path[0];
				Hashtable pathHash = new Hashtable();
				pathHash.Add ("Name", "TipMove");
				pathHash.Add("Time", 0.5f);
				pathHash.Add("LoopType",iTween.LoopType.none);
				pathHash.Add("EaseType",iTween.EaseType.easeOutQuint);
				pathHash.Add("OnCompleteTarget", gameObject);
				pathHash.Add("path", path);
				cell.Bun.isTishi = true;			
				LoadingController.isDown = true;
			}

			PlayBlockshint();
		} else {
			RebuidTable();
		}	
	}

	public void RebuidTable() {
		gameLogic.RebuildTable();
	}
	
	/// <summary>
	/// Touches are ignored unless playing. checkBugAfterHit goes from 0 to 1 on a hit and is left
	/// unchanged otherwise.
	/// </summary>
	public void OnBunHit(SpriteBun bun) {
		if (LoadingController.gameStatus.playStatus == PlayStatus.Play) {
			gameLogic.TouchLogic(bun, 0);
			if(LoadingController.checkBugAfterHit == 0 ){
				LoadingController.checkBugAfterHit = 1 ;
			}
		}
	}

	/// <summary>
	/// Only a bun in the Yes state is checked; any other state returns 0 without calling
	/// DismissLogic.
	/// </summary>
	public int CheckBrother (SpriteBun bun) {
		if(bun.Status != BunState.Yes){
			return 0;
		}
		return gameLogic.DismissLogic(bun);
	}

	/// <summary>
	/// Spawns a wrong_hit mark from the corner pool as a child of the bun, 16 units right of and 16
	/// below the corner sprite, at half the bun scale. The mark is tinted red and faded to zero
	/// alpha over TimeHidden, then OnTipsHidden destroys it. Buns without a corner sprite get no
	/// mark.
	/// </summary>
	public void HitWrongTips(SpriteBun bun) {	
		if (bun.CornerSprite == null) {
			return;
		}

		Vector3 pos = bun.CornerSprite.transform.localPosition;
		GameObject go = poolSpriteCorner.Spawn (pos, Quaternion.identity);
		go.transform.parent = bun.transform;

		go.transform.localRotation = Quaternion.identity;
		go.transform.localPosition = new Vector3(pos.x + 16 , pos.y- 16, pos.z);
		go.transform.localScale = normalScaleVector3/2;
		tk2dSprite spr = go.GetComponent<tk2dSprite>();
		spr.SwitchCollectionAndSprite(spr.collection, spr.GetSpriteIdByName("wrong_hit"));

		spr.color = new Color(255, 255, 255, 254);
		go.renderer.material.SetColor("_Color", Color.red);

		Hashtable ht = new Hashtable();
		ht.Add("time", Const.TimeHidden);
		ht.Add("alpha", 0);
		ht.Add("OnComplete", "OnTipsHidden");
		ht.Add("OnCompleteTarget", gameObject);
		ht.Add("OnCompleteParams", go);
		iTween.FadeTo(go, ht);

	} 

	/// <summary>
	/// DestroyImmediate removes the object outright instead of returning it to the pool.
	/// </summary>
	public void OnTipsHidden(GameObject go) {
		Object.DestroyImmediate(go);
	}
	
	/// <summary>
	/// count starts as the number of cells GameLogic returns for the blast, and every cell is
	/// marked Die. A Counter cell has count subtracted from its own count. The bomb at (x, y) is
	/// reset to a moving single bomb. A Score cell multiplies count by its value, so 9 cells with
	/// one Score cell of 3 return 27. Because the multiplication can happen partway through, a
	/// Counter cell later in the list subtracts the larger value.
	/// </summary>
	public int SetGridCellBomb (int x, int y) {
		System.Collections.Generic.List<GridCell> list = gameLogic.GetBombCell (x, y);
		int count = list.Count;
		foreach (GridCell cell in list) {
			if(cell.Type.Effect == BunEffect.Counter){
				cell.Bun.Type = new TypeSet(cell.Type.Effect,cell.Type.Set,cell.Type.Action, cell.Type.Count-count);
			}
			if (cell.Type.Effect == BunEffect.Bomb && cell.x == x && cell.y == y) {
				cell.Bun.Type = new TypeSet(cell.Type.Effect,cell.Type.Set, BunAction.Move, 1);
			}
			if(cell.Type.Effect == BunEffect.Score){
				count = count * cell.Type.Count;
			}
			cell.Bun.Status = BunState.Die;
			if(cell.Bun.Tag != null && cell.Bun.Tag.Equals("shark")){
				Debug.Log("SetGridCellBomb");
			}
		}
		return count;
	}
	
	/// <summary>
	/// Same accounting as SetGridCellBomb over GameLogic's cross set; the Cross cell at (x, y) is
	/// the one reset.
	/// </summary>
	public int SetGridCellCross (int x, int y) {
		System.Collections.Generic.List<GridCell> list = gameLogic.GetCrossCell (x, y);
		int count = list.Count;
		foreach (GridCell cell in list) {
			if(cell.Type.Effect == BunEffect.Counter){
				cell.Bun.Type = new TypeSet(cell.Type.Effect,cell.Type.Set,cell.Type.Action, cell.Type.Count-count);
			}
			if (cell.Type.Effect == BunEffect.Cross && cell.x == x && cell.y == y) {
				cell.Bun.Type = new TypeSet(cell.Type.Effect,cell.Type.Set, BunAction.Move, 1);
			}
			if(cell.Type.Effect == BunEffect.Score){
				count = count * cell.Type.Count;
			}
			cell.Bun.Status = BunState.Die;	
			if(cell.Bun.Tag != null && cell.Bun.Tag.Equals("shark")){
				Debug.Log("SetGridCellCross");
			}
		}
		return count;
	}
	
	/// <summary>
	/// Same accounting over the colour set; the Colour cell at (x, y) is the one reset.
	/// </summary>
	public int SetGridCellColour (int x, int y) {
		System.Collections.Generic.List<GridCell> list = gameLogic.GetColourCell (x, y);
		int count = list.Count;
		foreach (GridCell cell in list) {
			if(cell.Type.Effect == BunEffect.Counter){
				cell.Bun.Type = new TypeSet(cell.Type.Effect,cell.Type.Set,cell.Type.Action, cell.Type.Count-count);
			}
			if (cell.Type.Effect == BunEffect.Colour && cell.x == x && cell.y == y) {
				cell.Bun.Type = new TypeSet(cell.Type.Effect,cell.Type.Set, BunAction.Move, 1);
			}
			if(cell.Type.Effect == BunEffect.Score){
				count = count * cell.Type.Count;
			}
			cell.Bun.Status = BunState.Die;
			if(cell.Bun.Tag != null && cell.Bun.Tag.Equals("shark")){
				Debug.Log("SetGridCellColour");
			}
		}
		return count;
	}
	
	/// <summary>
	/// Same accounting over the push set; the Push cell at (x, y) is the one reset.
	/// </summary>
	public int SetGridCellPush (int x, int y) {
		System.Collections.Generic.List<GridCell> list = gameLogic.GetPushCell (x, y);
		int count = list.Count;
		foreach (GridCell cell in list) {
			if(cell.Type.Effect == BunEffect.Counter){
				cell.Bun.Type = new TypeSet(cell.Type.Effect,cell.Type.Set,cell.Type.Action, cell.Type.Count-count);
			}
			if (cell.Type.Effect == BunEffect.Push && cell.x == x && cell.y == y) {
				cell.Bun.Type = new TypeSet(cell.Type.Effect,cell.Type.Set, BunAction.Move, 1);
			}
			if(cell.Type.Effect == BunEffect.Score){
				count = count * cell.Type.Count;
			}
			cell.Bun.Status = BunState.Die;
			if(cell.Bun.Tag != null && cell.Bun.Tag.Equals("shark")){
				Debug.Log("SetGridCellPush");
			}
		}
		return count;
	}
	
	/// <summary>
	/// Wraps GameLogic's ref-parameter call, handing each caller a new list.
	/// </summary>
	public System.Collections.ArrayList GetNextCells (int x, int y) {
		System.Collections.ArrayList cellsList = new System.Collections.ArrayList();	
		gameLogic.GetNextCells(x, y, ref cellsList);
		return cellsList;
	}
	
	public GridCell GetRandomCellTool () {
		return gameLogic.GetRandomCellTool ();
	}
	public GridCell GetComboRandomCell () {
		return gameLogic.GetComboRandomCell ();
	}
	
	public GridCell GetBugSonCell (int x, int y) {
		return gameLogic.GetBugSonCell (x, y);
	}
	
	public int FindPositionToLeftX (GridCell cell) {
		return gameLogic.FindPositionToLeftX (cell);
	}
	
	public int FindPositionToFallY (GridCell cell) {
		return gameLogic.FindPositionToFallY (cell);
	}
	
	public void CheckTableBunEmpty () {
		gameLogic.CheckTableBunEmpty ();
	}
	
	public void CheckTableBunFall () {
		gameLogic.CheckTableBunFall ();
	}
	
	public void CheckTableBunLeft () {
	}
	
	public void BunFallColumn (int x, int y) {
		gameLogic.BunFallColumn (x, y);
	}
	
	public void SetGridCellType (int x, int y, TypeSet type) {
		gameLogic.SetGridCellType (x, y, type);
	}
	
	/// <summary>
	/// Bounds come from the active board size, not the array size, so cells outside the current
	/// board return null; for example, (8, 0) on an 8-column board.
	/// </summary>
	public GridCell GetGridCellByXY (int x, int y) {
		if (x>=0 && y>=0 && x<normalGridColumnCount && y<normalGridRowCount) {			
			return gameLogic.GameGrid [x, y];
		}		
		return null;
	}
	
	/// <summary>
	/// Each matching entry is read, changed and stored back into the list, which is what keeps the
	/// change when TargetValue is a value type. Every entry with the effect is updated, not only
	/// the first.
	/// </summary>
	public void SetGameTarget (BunEffect effect, int val) {
		for (int i=0; i<LoadingController.gameTarget.List.Count; i++) {
			TargetValue tmp = (TargetValue)LoadingController.gameTarget.List[i];
			if (tmp.Effect == effect) {
				tmp.Rest += val;
				LoadingController.gameTarget.List[i] = tmp;
			}
		}
	}
	
	IEnumerator LoadTableToFullScreenWithDelay () {
		yield return new WaitForSeconds (0.1f*normalGridRowCount);
	}
	
	#region CreateNewBun
	/// <summary>
	/// Stores the bun's world position in gameLogic.CellPos after parenting, giving GameLogic the
	/// resting position of that cell.
	/// </summary>
	private GameObject CreateNewBunWithGridXY (int x, int y) {
		Vector3 pos = GridPos [x, y];
		GameObject go = poolSpriteBun.Spawn (pos, Quaternion.identity);
		go.transform.parent = gameObject.transform;
		go.transform.localPosition = new Vector3 (pos.x, pos.y, 0f);
		go.transform.localRotation = new Quaternion (0f, 0f, 0f, 0f);
		gameLogic.CellPos [x, y] = go.transform.position;
		
		return go;
	}
	
	/// <summary>
	/// Unlike the grid version, this records nothing in CellPos; the push effects use it for their
	/// bulldozers.
	/// </summary>
	public GameObject CreateNewBunWithPos (Vector3 pos) {
		GameObject go = poolSpriteBun.Spawn (pos, Quaternion.identity);
		go.transform.parent = gameObject.transform;
		go.transform.localPosition = new Vector3 (pos.x, pos.y, 0f);
		go.transform.localRotation = new Quaternion (0f, 0f, 0f, 0f);
		
		return go;
	}
	
	private GameObject CreateNewCornerWithGridXY (int x, int y) {
		Vector3 pos = GridPos [x, y];
		GameObject go = poolSpriteCorner.Spawn (pos, Quaternion.identity);
		go.transform.parent = gameObject.transform;
		// Places the corner 8 left and 10 up from the cell centre, at z -8.
		go.transform.localPosition = new Vector3 (pos.x - 8f, pos.y + 10f, - 8f);
		go.transform.localRotation = new Quaternion (0f, 0f, 0f, 0f);
		
		return go;
	}
	#endregion
	
	#region CreateNewBunEffectBack
	/// <summary>
	/// Also draws from the corner pool and places the sprite at z 1; callers then reposition and
	/// reparent it.
	/// </summary>
	private GameObject CreateNewBunEffectBackWithGridXY (int x, int y) {
		Vector3 pos = GridPos [x, y];
		GameObject go = poolSpriteCorner.Spawn (pos, Quaternion.identity);
		go.transform.parent = gameObject.transform;
		go.transform.localPosition = new Vector3 (pos.x, pos.y, 1);
		go.transform.localRotation = new Quaternion (0f, 0f, 0f, 0f);
		
		return go;
	}
	#endregion
	
	#region CreateNewFrame
	/// <summary>
	/// Also links the frame into its grid cell, replacing any frame stored there.
	/// </summary>
	private GameObject CreateNewFrameWithGridXY (int x, int y) {
		Vector3 pos = GridPos [x, y];
		GameObject go = poolSpriteFrame.Spawn (pos, Quaternion.identity);
		go.transform.parent = gameObject.transform;
		go.transform.localPosition = new Vector3 (pos.x, pos.y, 1);
		go.transform.localRotation = new Quaternion (0f, 0f, 0f, 0f);
		gameLogic.GameGrid [x, y].Frame = go.GetComponent<SpriteBunFrame> ();
		
		return go;
	}
	#endregion
	
	#region FindOnePuluck
	/// <summary>
	/// Casts a ray from the game camera through the screen point, limited to that camera's culling
	/// mask. Returns the SpriteBun on the first collider hit, or null when nothing is hit or the
	/// hit object has no SpriteBun.
	/// </summary>
	private SpriteBun FindOneBunWithPosition (Vector2 pos) {		
		if(null == myFrontCamera){
			// 检测是否存在Camera-UIRoot3D-Front,作为主要的射线发射点;
			GameObject front = GameObject.Find ("Camera-UIRoot3D-Front");
			if (null != front) {
				myFrontCamera = front.GetComponent<Camera>();
			}
		}

		RaycastHit hit = new RaycastHit();
		Ray myRay = GameLevelController.Instance.GameCamera.ScreenPointToRay(pos);			
		if (Physics.Raycast(myRay, out hit, float.PositiveInfinity, GameLevelController.Instance.GameCamera.cullingMask)) {
			return hit.transform.GetComponent<SpriteBun>();
		}
		return null;
	}
	#endregion
	
	/// <summary>
	/// Pool callback. Null entries are skipped, buns are reset to an Empty type and state before
	/// being hidden, and other objects are only hidden.
	/// </summary>
	void DisableGameObject (GameObject go) {
		if (null == go) {
			return;	
		}
		SpriteBun bun = go.GetComponent<SpriteBun>();
		SpriteBunFrame frame = go.GetComponent<SpriteBunFrame>();		
		if (null != bun) {
			bun.Status = BunState.Empty;
			bun.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move);
		}
		go.SetActive(false);
	}
	
	/// <summary>
	/// Thin wrapper; the count it returns comes straight from GameLogic, as with the other Kill
	/// methods.
	/// </summary>
	public int KillRow (int Row) {
		return	gameLogic.KillRow(Row);
	}
	
	public int KillCol (int Col) {
		return	gameLogic.KillCol(Col);		
	}
	
	public int Kill3X3 (SpriteBun Bun) {
		return 	gameLogic.Kill3X3(Bun);	
	}
	
	public int Kill5X5 (SpriteBun Bun) {
		return 	gameLogic.Kill5X5(Bun);			
	}
	
	public Vector3 GetColCenterPosition (int colId) {
		return gameLogic.GetColCenterPosition (colId); 
	}
	
	public Vector3 GetRowCenterPosition (int rowId) {
		return gameLogic.GetRowCenterPosition (rowId);	
	}
	
	/// <summary>
	/// Holds the cells currently highlighted for an effect bun; updateEffectGroup and
	/// endEffectGroup keep the highlights matched to this list.
	/// </summary>
	private CellGroupItem preEffectGroup = new CellGroupItem ();

	/// <summary>
	/// A repeated call for the same centre bun returns at once, so the group is not rebuilt.
	/// Otherwise the old group loses its floor highlight and drag mode, and the new group from
	/// GameLogic gains the highlight. An effect outside the four cases keeps the old list, so those
	/// cells are highlighted again.
	/// </summary>
	public void updateEffectGroup (SpriteBun bun, BunEffect effect) {
		if (preEffectGroup.CenterBun != null && preEffectGroup.CenterBun == bun) {
			return;	
		}
		preEffectGroup.CenterBun = bun;
		for (int i=0; i<preEffectGroup.GroupList.Count; i++) {
			preEffectGroup.GroupList[i].Bun.SetBackFloorActive(false);
			preEffectGroup.GroupList[i].Bun.IsDragMode = false;
		}
		switch(effect) {
		case BunEffect.Bomb:
			preEffectGroup.GroupList = gameLogic.GetBombCell (bun.Col, bun.Row);
			break;
		case BunEffect.Cross:
			preEffectGroup.GroupList = gameLogic.GetCrossCell (bun.Col, bun.Row);
			break;
		case BunEffect.Colour:
			preEffectGroup.GroupList = gameLogic.GetColourCell (bun.Col, bun.Row);
			break;
		case BunEffect.Push:
			preEffectGroup.GroupList = gameLogic.GetPushCell (bun.Col, bun.Row);
			break;
		}
		for (int i=0; i<preEffectGroup.GroupList.Count; i++) {
			preEffectGroup.GroupList[i].Bun.SetBackFloorActive(true);
		}
	}
	
	/// <summary>
	/// Clearing the centre means the next updateEffectGroup call rebuilds the group, even for the
	/// same bun.
	/// </summary>
	public void endEffectGroup() {
		preEffectGroup.CenterBun = null;
		for (int i=0; i<preEffectGroup.GroupList.Count; i++) {
			preEffectGroup.GroupList[i].Bun.SetBackFloorActive(false);
			preEffectGroup.GroupList[i].Bun.IsDragMode = false;
		}
		preEffectGroup.GroupList.Clear();
	}

	/// <summary>
	/// Picks one random row per column, from curRowIndex inclusive up to the board row count
	/// exclusive. Only plain buns with a type set above Other in the Yes state are kept, so the
	/// list may hold fewer entries than there are columns, or none.
	/// </summary>
	public System.Collections.Generic.List<SpriteBun> GetAttackTargetList(){
		System.Collections.Generic.List<SpriteBun> targets = new System.Collections.Generic.List<SpriteBun>();
		for(int i=0; i<BunTableController.normalGridColumnCount; i++){
			int row = UnityEngine.Random.Range(LoadingController.curRowIndex, LoadingController.gameSize.rows);
			SpriteBun bun = gameLogic.GameGrid[i, row].Bun;
			if(bun != null&&bun.Type.Effect == BunEffect.Bun && bun.Type.Set > BunType.Other && bun.Status == BunState.Yes){
				targets.Add(gameLogic.GameGrid[i, row].Bun);
			}
		}
		return targets;
	}
	
	/// <summary>
	/// Outside Play it returns false without touching the combo. In Play, any positive delCount
	/// plays the match sound. In Move-target games a positive count adds bunScore*delCount to
	/// totalScore and to the Score target and returns true; for example, bunScore 10 and 4 cells
	/// add 40. A hit also raises the combo. In every other case the combo resets to 0 and false is
	/// returned.
	/// </summary>
	public bool GetScoreLogic(int delCount, bool isHit) {
		if (LoadingController.gameStatus.playStatus == PlayStatus.Play) {
						if (delCount > 0) {
								Instance.PlayBlocksmatched ();
						}
				
		if (LoadingController.gameTarget.Set == TargetSet.Move && delCount > 0) {
					if (isHit) {
							LoadingController.comboNumber++;
					}				
				int totalCount = LoadingController.gameTarget.Total - LoadingController.gameTarget.Rest;
				LoadingController.gameStatus.totalScore += LoadingController.bunScore * (ulong)delCount;
				Instance.SetGameTarget(BunEffect.Score, (int)LoadingController.bunScore*delCount);
						return true;
				} else {
						LoadingController.comboNumber = 0;
				}
		}
		return false;
	}
	
}
