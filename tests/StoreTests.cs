/*
 * Exercises the game's saved state: coins and tools with the daily streak reward, per-level bests,
 * the level data file and the local leaderboard. Each test starts from the empty PlayerPrefs and
 * data folder that TestEnv sets up. Day changes are faked by rewriting the "last_day" pref, and
 * file tests reopen a second instance to show what reached disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class StoreTests : TestEnv
{
	[Fact]
	public void CoinDboBuysAndConsumesToolsAndCoins()
	{
		CoinDbo dbo = new CoinDbo();
		// Two bulldozers cost the whole starting balance, which leaves exactly 0 coins for the
		// failing purchases below.
		Assert.True(dbo.BuyTool(CoinDbo.KEY_TOOL_BULLDOZER, 2));
		Assert.Equal(0, dbo.CoinNum());
		Assert.Equal(2, dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BULLDOZER));
		// not enough coins, or a name that is no tool: nothing changes
		Assert.False(dbo.BuyTool(CoinDbo.KEY_TOOL_BOMB, 1));
		Assert.False(dbo.BuyTool("num_nothing", 1));
		Assert.Equal(0, dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BOMB));
		Assert.False(dbo.ConsumeCoin(1));
		dbo.AddCoin(120);
		Assert.True(dbo.ConsumeCoin(100));
		Assert.Equal(20, dbo.CoinNum());
		Assert.True(dbo.ConsumeTool(CoinDbo.KEY_TOOL_BULLDOZER, 2));
		Assert.False(dbo.ConsumeTool(CoinDbo.KEY_TOOL_BULLDOZER, 1));
		Assert.Equal(0, dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BULLDOZER));
	}

	/// <summary>
	/// Backdates the stored last visit so the next reward or streak call sees daysAgo days passed;
	/// the date is stored as DateTime text in the current culture.
	/// </summary>
	static void LastDay(int daysAgo) => PlayerPrefs.SetString("last_day", string.Empty + DateTime.Now.AddDays(-daysAgo));

	[Fact]
	public void DailyRewardFollowsTheStreak()
	{
		CoinDbo dbo = new CoinDbo();
		Assert.Equal(-1, dbo.DadilyCoinReward());	// first day: 10 coins, streak 1
		Assert.Equal(210, dbo.CoinNum());
		Assert.Equal(-1, dbo.DadilyCoinReward());	// same day
		LastDay(1);
		Assert.Equal(10, dbo.DadilyCoinReward());
		Assert.Equal(2, PlayerPrefs.GetInt("combo_day"));
		PlayerPrefs.SetInt("combo_day", 6);
		LastDay(1);
		// The streak of 7 spans two started five-day runs (days 1–5 and 6–7), so the reward is 2 ×
		// 10 = 20.
		Assert.Equal(20, dbo.DadilyCoinReward());	// two started runs of five days
		Assert.Equal(7, PlayerPrefs.GetInt("combo_day"));
		LastDay(3);
		Assert.Equal(10, dbo.DadilyCoinReward());	// broken streak starts again
		Assert.Equal(1, PlayerPrefs.GetInt("combo_day"));
		// Balance trace: 210 after the first day, plus 10, 20 and 10, gives 250.
		Assert.Equal(250, dbo.CoinNum());
	}

	[Fact]
	public void ComboDaysCountsToFiveThenRestarts()
	{
		CoinDbo dbo = new CoinDbo();
		Assert.Equal(1, dbo.ComboDays());
		Assert.Equal(0, dbo.ComboDays());
		LastDay(1);
		Assert.Equal(2, dbo.ComboDays());
		PlayerPrefs.SetInt("combo_day", 4);
		LastDay(1);
		Assert.Equal(5, dbo.ComboDays());
		// Reaching day five writes 0 back to combo_day, restarting the count.
		Assert.Equal(0, PlayerPrefs.GetInt("combo_day"));
		LastDay(2);
		Assert.Equal(1, dbo.ComboDays());
	}

	[Fact]
	public void LevelsStoreKeepsBestsAndMaxLevel()
	{
		LoadingController.gameStatus = new GameStatus { currentLevel = 0, totalScore = 1500, stars = 2 };
		LevelsStore db = new LevelsStore();
		db.SaveGameStar();
		// The lower score keeps the saved 1500, while the higher star count 3 replaces 2, so each
		// field keeps its best.
		db.SaveLevelData(0, 900, 3);
		Assert.Equal(1500UL, db.GetLevelScore(0));
		Assert.Equal(3, db.GetLevelStar(0));
		db.SaveLevelData(2, 400, 0);
		Assert.Equal(0, db.GetMaxLevel());	// no star: max stays
		db.SaveLevelData(1, 700, 1);
		Assert.Equal(1, db.GetMaxLevel());
		Assert.Equal(4, db.GetTotalStar());
		Assert.Equal(0UL, db.GetLevelScore(5));
	}

	[Fact]
	public void LevelsDataSavesEncryptedAndLoads()
	{
		LevelsData ld = new LevelsData(Const.FILE_LEVEL_DATA);
		ld.InitLevelData();
		Assert.Equal(240, ld.MyList.Count);
		ld.SetNewItem(1, 5, 900, 2);
		// The weaker second result does not overwrite the stored 900 and 2, as the reload below
		// shows.
		ld.SetNewItem(1, 5, 100, 1);
		Assert.True(ld.SaveDataToFile(string.Empty));
		byte[] file = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, Const.FILE_LEVEL_DATA));
		// The raw bytes must not show the item type name, so the file is not plain serialized
		// text.
		Assert.DoesNotContain("dataItem", Encoding.UTF8.GetString(file));
		LevelsData back = new LevelsData(Const.FILE_LEVEL_DATA);
		back.InitLevelData();	// file exists: loaded, not seeded again
		Assert.Equal(240, back.MyList.Count);
		LevelsData.dataItem item = back.GetDataItem(85);
		Assert.Equal((1, 5, 900UL, 2), (item.model, item.level, item.score, item.star));
		Assert.True(back.SaveDataToFile("copy.dat"));	// a copy under a new name
		// The constructor reads the file itself, so no InitLevelData call is needed to see the
		// copy.
		Assert.Equal(900UL, new LevelsData("copy.dat").GetDataItem(85).score);

		File.WriteAllText(Path.Combine(Application.persistentDataPath, Const.FILE_LEVEL_DATA), "unreadable");
		LevelsData broken = new LevelsData(Const.FILE_LEVEL_DATA);
		broken.InitLevelData();	// seeded again
		// The unreadable file is replaced by the reseeded list, so a fresh instance reads 240
		// entries again.
		Assert.Equal(240, new LevelsData(Const.FILE_LEVEL_DATA).MyList.Count);
		Assert.Equal((1, 5), (broken.GetDataItem(85).model, broken.GetDataItem(85).level));
	}

	[Fact]
	public void LeaderboardRanksCapsAndRoundTrips()
	{
		SyvolinLocalLeaderboard lb = new SyvolinLocalLeaderboard(Const.FILE_LEADERBOARD_CLASSIC);
		foreach (ulong s in new ulong[] { 7, 25, 3, 12, 19, 1, 30, 8, 14, 22, 5, 27, 10, 16, 2, 29, 9, 21, 4, 18, 11, 26, 6, 24, 13 })
			lb.AddNewRecord(s, "p" + s);
		Assert.Equal(20, lb.MyList.Count);
		Assert.Equal(30UL, lb.GetScoreByIndex(0));
		// Of 1 to 30 the inputs lack 15, 17, 20, 23 and 28, and only the 20 highest stay, so the
		// last kept score is 6.
		Assert.Equal(6UL, lb.GetScoreByIndex(19));
		Assert.Equal(0, lb.GetRankWithScore(31));
		Assert.Equal(5, lb.GetRankWithScore(25));	// a tie ranks below
		// On a full board, 5 is below the lowest kept score, so it gets no rank.
		Assert.Equal(-1, lb.GetRankWithScore(5));
		Assert.True(lb.SaveDataToFile());
		SyvolinLocalLeaderboard back = new SyvolinLocalLeaderboard(Const.FILE_LEADERBOARD_CLASSIC);
		Assert.Equal(lb.MyList.Select(r => r.GetName), back.MyList.Select(r => r.GetName));
		Assert.Equal("p30", back.MyList[0].GetName);
		back.DelRecordByIndex(0);
		Assert.True(back.SaveDataToFile("copy.dat"));	// a copy under a new name
		Assert.Equal(29UL, new SyvolinLocalLeaderboard("copy.dat").GetScoreByIndex(0));
		Assert.Equal(30UL, new SyvolinLocalLeaderboard(Const.FILE_LEADERBOARD_CLASSIC).GetScoreByIndex(0));

		SyvolinLocalLeaderboard few = new SyvolinLocalLeaderboard("few.dat");
		foreach (ulong s in new ulong[] { 9, 4, 7 }) few.AddNewRecord(s);
		// With only three records, 2 still ranks at index 3, after 9, 7 and 4.
		Assert.Equal((0UL, 3), (few.GetScoreByIndex(5), few.GetRankWithScore(2)));	// past the end; room left at the bottom
	}
}
