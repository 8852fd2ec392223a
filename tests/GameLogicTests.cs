/*
 * Tests drive the board rules through the scene's table controller: each test opens a level with
 * Play, repaints cells into a known pattern with Paint, acts through typed commands or direct
 * controller calls, and then checks the board. Results are read back as Colours snapshots, goal
 * counters and bun states. The local Settle adds two checks to the base one: no logged errors and
 * no empty cell. The ten-row test expects empty cells, so it calls TestEnv.Settle instead. Paint
 * reads the board that Play loaded, so Play must come first.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

// The board rules (GameLogic) as BunTableController drives them, in the host's game scene.
public class GameLogicTests : TestEnv
{
	/// <summary>
	/// Read through the singleton on every use, so it always follows the controller of whichever
	/// scene Play loaded last.
	/// </summary>
	static BunTableController Table => BunTableController.Instance;
	static GridCell At(int x, int y) => Table.GetGridCellByXY(x, y);
	/// <summary>
	/// Column by column, x outer and y inner; the Where and Except results below keep this order,
	/// which the list comparison in Area relies on.
	/// </summary>
	static IEnumerable<GridCell> Board => from x in Enumerable.Range(0, LoadingController.gameSize.columns)
		from y in Enumerable.Range(0, LoadingController.gameSize.rows) select At(x, y);
	static Target Goal => LoadingController.gameTarget;

	// the board at rest, full, nothing logged
	static new void Settle()
	{
		TestEnv.Settle();
		Assert.Empty(Driver.Errors);
		Assert.All(Board, c => Assert.True(c.Type.Set != BunType.Empty && c.Bun.Status == BunState.Yes, "cell " + c.x + " " + c.y + " " + c.Type.Set));
	}

	/// <summary>
	/// c indexes Const.TypeArray; the bun is made plain and movable whatever it was before.
	/// </summary>
	static void Paint(int x, int y, int c) => At(x, y).Bun.Type = new TypeSet(BunEffect.Bun, Const.TypeArray[c], BunAction.Move);

	// every coloured cell in a pattern with no two neighbours alike (no line, no move), then the given cells
	static void Paint(params (int x, int y, int c)[] cells)
	{
		// Only cells whose type is above Empty are recoloured, so holes stay holes; a step right
		// adds 1 and a step up adds 2 (mod 5), e.g. (2,1) gets 4, (3,1) gets 0 and (2,2) gets 1.
		foreach (GridCell g in Board.Where(g => g.Type.Set > BunType.Empty)) Paint(g.x, g.y, (g.x + 2 * g.y) % 5);
		foreach (var (x, y, c) in cells) Paint(x, y, c);
		LoadingController.lastMoveTime = 0;
	}

	/// <summary>
	/// Sized for the 8 by 9 board; only tests on levels of that size call it.
	/// </summary>
	static int[,] Colours() { var a = new int[8, 9]; foreach (GridCell g in Board) a[g.x, g.y] = (int)g.Type.Set; return a; }

	[Fact]
	public void SwapMakingALineClearsScoresAndUsesAMoveOtherwiseGoesBack()
	{
		Play(2);
		// Column 3's rows 0 and 1 and the cell (4,2) get colour 0; swapping (4,2) left puts a
		// third 0 at (3,2).
		Paint((3, 0, 0), (3, 1, 0), (4, 2, 0));
		int[,] before = Colours();
		// Under the pattern, (6,6) is 3 and (7,6) is 4; swapping them makes no line.
		Commands.Execute("swap 6 6 7 6");
		Assert.NotEqual(0, LoadingController.runingBunCount);	// they go and come back
		Settle();
		Assert.Equal(before, Colours());
		// Level 2 starts with 22 moves, and the swap that went back cost none and scored nothing.
		Assert.Equal((22, 22, 0UL), (Goal.Total, Goal.Rest, LoadingController.gameStatus.totalScore));

		Commands.Execute("swap 4 2 3 2");
		Settle();
		// One move taken for the line of three.
		Assert.Equal(21, Goal.Rest);
		Assert.True(LoadingController.gameStatus.totalScore >= 30);
		// the three cleared, the buns above fell three rows, new ones came in on top (Settle: no cell left empty)
		for (int y = 0; y < 5; y++) Assert.Equal(before[3, y + 3], (int)At(3, y).Type.Set);
		// The bun swapped out of (3,2) stays at (4,2).
		Assert.Equal(before[3, 2], (int)At(4, 2).Type.Set);

		// no move left (the last one's buns may still be falling): no swap is taken
		Paint((3, 0, 0), (3, 1, 0), (4, 2, 0));
		LoadingController.gameTarget.Rest = 0;
		// Two hits in a row are the select-then-swap path; with Rest at 0, neither bun leaves
		// state Yes.
		Table.OnBunHit(At(4, 2).Bun);
		Table.OnBunHit(At(3, 2).Bun);
		Assert.Equal((0, BunState.Yes, BunState.Yes), (Goal.Rest, At(4, 2).Bun.Status, At(3, 2).Bun.Status));
	}

	[Fact]
	public void TenRowBoardIsNotRefilledAndABunClearedAsItLandsLeavesNoCatchingShell()
	{
		Play(24);	// 10 rows, scored lines, no refill
		// (2,0) and (3,3) get colour 1, which matches the pattern's (1,0).
		Paint((3, 0, 0), (3, 1, 0), (4, 2, 0), (2, 0, 1), (3, 3, 1));
		Commands.Execute("swap 4 2 3 2");	// column 3's line goes, (3,3) lands on row 0 and makes a line with (1,0) and (2,0)
		TestEnv.Settle();
		// Six empties: three from column 3's line and three from the row-0 line the fallen bun
		// made, none refilled; one move was used.
		Assert.Equal((34, 6), (Goal.Rest, Board.Count(g => g.Type.Set == BunType.Empty)));
		Assert.All(Board.Where(g => g.Type.Set == BunType.Empty), g => Assert.True(g.Bun.transform.localScale.x < 0.1f, "empty " + g.x + " " + g.y + " still has its size"));
	}

	[Fact]
	public void MatchesOfFourFiveAndLTLeaveTheirSpecial()
	{
		Play(2);
		// Paints, swaps, settles, then expects the special's effect with the matched colour at (x,
		// y).
		void Special(BunEffect effect, int x, int y, int c, string swap, params (int, int, int)[] cells)
		{
			Paint(cells);
			Commands.Execute("swap " + swap);
			Settle();
			Assert.Equal((effect, Const.TypeArray[c]), (At(x, y).Type.Effect, At(x, y).Type.Set));
		}
		Special(BunEffect.Bombo_Four_V, 3, 0, 0, "4 2 3 2", (3, 0, 0), (3, 1, 0), (3, 3, 0), (4, 2, 0));
		Special(BunEffect.Bombo_Four_H, 2, 0, 0, "2 1 2 0", (0, 0, 0), (1, 0, 0), (3, 0, 0), (2, 1, 0));
		Special(BunEffect.Bombo_Five, 2, 0, 4, "2 1 2 0", (0, 0, 4), (1, 0, 4), (3, 0, 4), (4, 0, 4), (2, 1, 4));
		Special(BunEffect.Bombo_T_Shape, 3, 1, 4, "3 0 3 1", (2, 1, 4), (4, 1, 4), (3, 2, 4), (3, 3, 4), (3, 0, 4));
		// Four swaps from 22 moves leave 18, so each swap that makes a special uses exactly one
		// move.
		Assert.Equal(18, Goal.Rest);
	}

	[Fact]
	public void EachAreaHitsItsCellsButNotTheHoles()
	{
		Play(5);	// holes in the four corners
		bool Hole(int x, int y) => (x == 0 || x == 7) && (y == 0 || y == 8);
		// Each area call must return the number of cells it hits, and exactly those cells must be
		// dying, compared in board order; Settle refills the board before the next area.
		void Area(System.Func<int> hit, System.Func<int, int, bool> inside)
		{
			Paint();
			var want = Board.Where(g => inside(g.x, g.y) && !Hole(g.x, g.y)).ToList();
			Assert.Equal(want.Count, hit());
			Assert.Equal(want, Board.Where(g => g.Bun.Status == BunState.Die));
			Settle();
		}
		// Covers x 0..2 and y 0..2 less the hole (0,0): eight cells.
		Area(() => Table.SetGridCellBomb(1, 1), (x, y) => x <= 2 && y <= 2);
		// Column 1 and row 8; the holes (0,8) and (7,8) are left out.
		Area(() => Table.SetGridCellCross(1, 8), (x, y) => x == 1 || y == 8);
		// (4,4) has colour (4+8)%5 = 2, so every cell of that colour is hit.
		Area(() => Table.SetGridCellColour(4, 4), (x, y) => (x + 2 * y) % 5 == 2);
		// Push hits the whole of row 0, the corners excepted.
		Area(() => Table.SetGridCellPush(5, 0), (x, y) => y == 0);
		Area(() => Table.KillCol(0), (x, y) => x == 0);
	}

	[Fact]
	public void StuckBoardIsReshuffledUntilAMoveExists()
	{
		Play(2);
		Paint();
		int[,] stuck = Colours();
		Commands.Execute("wait 6");	// idle: the hint finds no move and reshuffles
		Settle();
		Assert.NotEqual(stuck, Colours());
		// The hint marks exactly two cells one step apart; swapping them must use a move, which
		// proves it makes a line.
		Table.SetTipsShow();
		GridCell[] hint = Board.Where(g => g.Bun.isTishi).ToArray();
		Assert.Equal(2, hint.Length);
		Assert.Equal(1, Mathf.Abs(hint[0].x - hint[1].x) + Mathf.Abs(hint[0].y - hint[1].y));
		Settle();
		Commands.Execute("swap " + hint[0].x + " " + hint[0].y + " " + hint[1].x + " " + hint[1].y);
		Settle();
		Assert.Equal(21, Goal.Rest);
	}

	[Fact]
	public void BoardFileSetsGoalCellsAndIceBacks()
	{
		Play(50);
		JsonData file = JsonMapper.ToObject(System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources/board/board.50.json")));
		IEnumerable<JsonData> L(string key) => ((System.Collections.IList)file[key]).Cast<JsonData>();
		// Rest starts equal to the file's total.
		Assert.Equal(((string)file["set"], (int)file["total"], (int)file["total"]), (Goal.Set.ToString(), Goal.Total, Goal.Rest));
		// Each listed target keeps its order, effect and total; Rest starts at 0.
		Assert.Equal(L("targets").Select(t => ((string)t["effect"], (int)t["total"], 0)),
			Goal.List.Cast<TargetValue>().Select(t => (t.Effect.ToString(), t.Total, t.Rest)));
		var listed = new HashSet<GridCell>();
		foreach (JsonData d in L("cells"))
		{
			GridCell g = At((int)d["x"], (int)d["y"]);
			listed.Add(g);
			Assert.Equal(((string)d["effect"], (string)d["type"], (string)d["action"], (int)d["count"]), (g.Type.Effect.ToString(), g.Type.Set.ToString(), g.Type.Action.ToString(), g.Type.Count));
		}
		// the others: plain buns of the level's colours, no line ready-made (nothing scored at the start)
		Assert.All(Board.Except(listed), g => Assert.Contains(g.Type.Set, Const.TypeArray.Take((int)file["colors"])));
		Assert.Equal(0UL, LoadingController.gameStatus.totalScore);
		// A back with "double" set shows the double frame and otherwise the single one; cells with
		// no back show the empty frame.
		var backs = L("backs").ToDictionary(d => At((int)d["x"], (int)d["y"]), d => (bool)d["double"] ? SpriteBunFrame.BUN_BAKC_DOUBLE : SpriteBunFrame.BUN_BAKC_SINGLE);
		Assert.All(Board, g => Assert.Equal(backs.TryGetValue(g, out string b) ? b : SpriteBunFrame.BUN_BAKC_EMPTY, g.Frame.ImageName));
	}

	[Fact]
	public void LeaderboardTabListsStoredRecordsInRankOrder()
	{
		// The time-attack scores are stored out of order, so the tab itself must sort them.
		foreach (var (file, scores) in new[] { (Const.FILE_LEADERBOARD_CLASSIC, new ulong[] { 5 }), (Const.FILE_LEADERBOARD_TIMEATTACK, new ulong[] { 40, 90, 10, 70 }) })
		{
			SyvolinLocalLeaderboard lb = new SyvolinLocalLeaderboard(file);
			foreach (ulong s in scores) lb.AddNewRecord(s, "p" + s);
			lb.SaveDataToFile();
		}
		Driver.Errors.Clear();	// a new leaderboard logs that it has no file yet
		Driver.LoadScene("LevelMain");
		Driver.Step(2);
		// Each row reads the text of its first three labels: rank, name and score.
		string Rows() => string.Join(" | ", GameObject.Find("Grid-Records").transform.Cast<Transform>()
			.Select(r => string.Join(" ", r.GetComponentsInChildren<UILabel>().Take(3).Select(l => l.text))));
		Commands.Execute("click ButtonLeaderboard");
		Driver.Step(20);
		Assert.Equal("1. p5 5", Rows());
		Commands.Execute("click Button-Leaderboard-TimeAttack");
		// Checked without stepping a frame, so the tab click rebuilds the rows itself.
		Assert.Equal("1. p90 90 | 2. p70 70 | 3. p40 40 | 4. p10 10", Rows());
		Assert.True(Driver.Errors.Count == 0, string.Join("\n", Driver.Errors));
	}
}
