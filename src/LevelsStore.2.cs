/*
 * Stores one "score-star" string per zero-based level in PlayerPrefs, keeping the best of each
 * value. It also records the highest level that has a star as the unlock point read by the level
 * screen. GetTotalStar sums stars from level 0 up to that point, and SaveGameStar saves the
 * current game's result.
 */
using UnityEngine;

public class LevelsStore
{
	public LevelsStore()
	{
	}
	
	public static string LEVEL_ITEM_DATA = "key_level_item_";
    public static string MAX_LEVEL = "key_max_level";
	
	
	
	public void SaveLevelData(int level, ulong score, int star)
	{
		ulong oldScore = GetLevelScore(level);
		int   oldStar  = GetLevelStar(level);
		
		if(score > oldScore)
		{
			oldScore = score;
		}
	
		if(star > oldStar)
		{
			oldStar = star;
		}
		
		// With nothing stored, the getters give 0, so saving (1200, 2) writes "1200-2". A later
		// save of (800, 1) keeps "1200-2".
		PlayerPrefs.SetString(LEVEL_ITEM_DATA + level, oldScore + "-" + oldStar);
		
		if(level > GetMaxLevel() && oldStar > 0)
		{
			PlayerPrefs.SetInt(MAX_LEVEL, level);
		}
	}
	
	
	public ulong GetLevelScore(int level)
	{
		string levelData = PlayerPrefs.GetString(LEVEL_ITEM_DATA + level);
		
		if(levelData.Trim().Equals(string.Empty))
		{
			return (ulong)0;
		}
		
		string[] arrSource = levelData.Split('-'); 
		
		return (ulong)NgConvert.ToInt(arrSource[0], 0);
	}
	
	
	public int GetLevelStar(int level)
	{
		string levelData = PlayerPrefs.GetString(LEVEL_ITEM_DATA + level);
		
		if(levelData.Trim().Equals(string.Empty))
		{
			return 0;
		}
		
		string[] arrSource = levelData.Split('-');
		
		return NgConvert.ToInt(arrSource[1], 0);
	}
	
	public int GetMaxLevel()
	{
		return PlayerPrefs.GetInt(MAX_LEVEL, -1);
	}
	
	
	public int GetTotalStar()
	{
		int totalStar = 0;
		
		// GetMaxLevel is reread on each pass; with no saved maximum it is -1, the loop never runs
		// and the total is 0.
		for(int i = 0; i <= GetMaxLevel(); i ++)
		{
			totalStar += GetLevelStar(i);
		}
		
		return totalStar;
	}
	
	
	public void SaveGameStar()
	{
		ulong pScore = LoadingController.gameStatus.totalScore;
		int   pStar  = LoadingController.gameStatus.stars;
		int   pLevel = LoadingController.gameStatus.currentLevel;
		
		Debug.Log("Save Level Data L:" + (pLevel + 1) + ",S:" + pScore + ",T:" + pStar);
		
		SaveLevelData(pLevel, pScore, pStar);
	}
}
