/*
 * Holds game-wide state in static fields shared across scenes. On Start it records the current
 * level result and loads the target scene asynchronously. Start builds LevelsData from the level
 * data file, stores an entry built from paramInt and gameStatus, saves, and then starts the
 * LoadScene coroutine. gameStatus must be assigned before this component starts, because Start
 * reads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class LoadingController : MonoBehaviour {
	public static string targetSceneName="LevelMain";
	public static int paramInt=1;
	public static bool isDown=false;
	/// <summary>
	/// Read by Start here, and by BuyItemDialog.Start for the current level.
	/// </summary>
	public static GameStatus gameStatus;
	public static GameSizeItem gameSize;
	public static Target gameTarget;
	public static  int runingBunCount=0;
	public static  int maxRowIndex=0;
	public static  int curRowIndex=0;
	public static  float bunHeight=0;
	public static int checkBugAfterHit=0;
	public static  ulong bunScore=10;
	public static  int comboNumber=0;
 	public static float lastMoveTime=0;
	public static int currentGameCount=0;
	public static int currentGameOverCount=0;
	public static int currentGameStopCount=0;
	public static int currentGameStageClearCount=0;
	public static int currentCoinBuyUse=0;
	public static int rocketFlag=0;
	public static bool isTargetBarShow=false;
	public static bool isDragProp=false;
	// Use this for initialization
 	void Start () {
		LevelsData ld = new LevelsData(Const.FILE_LEVEL_DATA);
		ld.InitLevelData();
		ld.SetNewItem(paramInt, gameStatus.currentLevel, gameStatus.totalScore, gameStatus.stars);
		// Saving comes before the scene load begins.
		ld.SaveDataToFile(string.Empty);
		ld.GetDataItem(gameStatus.currentLevel);
	 
		StartCoroutine(LoadScene());
	}
	
 	
	//开始加载
	IEnumerator LoadScene() {
		
		// Start an asynchronous operation to load the scene
		AsyncOperation async = Application.LoadLevelAsync(targetSceneName);
		
		// Yielding on the AsyncOperation resumes the coroutine once loading has finished.
		yield return async;
	}
	
	 
	
	
}
