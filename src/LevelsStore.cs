/*
 * Saves each level's best score and star count in PlayerPrefs as one "score-star" string under
 * key_level_item_ plus the zero-based level. It also tracks the highest level saved with a star
 * under key_max_level. SaveGameStar passes the finished game's result from
 * LoadingController.gameStatus into SaveLevelData, and the getters parse the string back,
 * returning 0 for a missing or blank entry.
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
		
		PlayerPrefs.SetString(LEVEL_ITEM_DATA + level, oldScore + "-" + oldStar);
		
		// Stored "1500-2" with new values (900, 3) is written as "1500-3". The maximum moves to
		// this level only when it is higher and now holds at least one star.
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
