/*
 * The board's rules behind BunTableController: reads the level's board file (cells, ice backs, goal),
 * swaps two neighbouring buns, finds lines of one colour, lets buns fall, slide and refill, finds a
 * hint or reshuffles, and gives the cells that specials and tools hit. Every cell always holds one
 * bun object; an empty cell holds a bun whose colour is Empty, a hole one of type Bun, Other, Locked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class GameLogic
{
	private static readonly int[] DX = {-1, 1, 0, 0};
	private static readonly int[] DY = {0, 0, -1, 1};

	private GameSizeItem gameSize;
	private GridCell[,] gameGrid = new GridCell[Const.MAX_COLS_COUNT, Const.MAX_ROWS_COUNT];
	private Vector3[,] cellPos = new Vector3[Const.MAX_COLS_COUNT, Const.MAX_ROWS_COUNT];
	private int colors = 5;
	private SpriteBun holdBun;		// 第一个按下的泡泡
	private bool bugMove = false;	// a move was made since a bug last spread
	private Vector3 tablePos;		// the board's position CellPos belongs to

	public GameLogic()
	{
		for (int x=0; x<Const.MAX_COLS_COUNT; x++) {
			for (int y=0; y<Const.MAX_ROWS_COUNT; y++) {
				gameGrid[x, y] = new GridCell(x, y);
			}
		}
	}

	public GameSizeItem GameSize {
		set {
			gameSize = value;
			colors = value.bunTypeCount;
		}
	}

	public GridCell[,] GameGrid {
		get { return gameGrid; }
	}

	public Vector3[,] CellPos {
		get { return cellPos; }
	}

	#region Cell kinds
	static bool IsEmpty(TypeSet t) { return t.Set == BunType.Empty; }

	static bool IsHole(TypeSet t) { return t.Effect == BunEffect.Bun && t.Set == BunType.Other && t.Action == BunAction.Locked; }

	static bool IsPlain(TypeSet t) { return t.Effect == BunEffect.Bun && t.Set > BunType.Empty && t.Action == BunAction.Move; }

	// 能参与同色连线的泡泡
	static bool IsMatch(TypeSet t)
	{
		if (t.Set <= BunType.Empty) {
			return false;
		}
		switch (t.Effect) {
		case BunEffect.Bun:
		case BunEffect.Second:
		case BunEffect.Score:
		case BunEffect.Step:
		case BunEffect.Counter:
		case BunEffect.Cage:
		case BunEffect.Wood:
		case BunEffect.Bombo_T_Shape:
		case BunEffect.Bombo_Five:
		case BunEffect.Bombo_Four_H:
		case BunEffect.Bombo_Four_V:
			return true;
		}
		return false;
	}

	GridCell Cell(int x, int y)
	{
		if (x < 0 || y < 0 || x >= gameSize.columns || y >= gameSize.rows) {
			return null;
		}
		return gameGrid[x, y];
	}

	bool IsFree(GridCell c) { return IsEmpty(c.Type) && c.Bun.Status == BunState.Yes; }

	bool CanFall(GridCell c) { return c.Bun.Status == BunState.Yes && c.Type.Action == BunAction.Move && !IsEmpty(c.Type); }

	// what the player may swap (the kinds SpriteBun.OnMouseDown passes on)
	bool CanSwap(GridCell c)
	{
		return c != null && CanFall(c) && (IsMatch(c.Type) || c.Type.Effect == BunEffect.Pet);
	}

	// what specials and tools may hit: at rest and taking Die (walls, bugs, mud and pets don't)
	bool CanHit(GridCell c)
	{
		if (c == null || c.Bun == null || c.Bun.Status != BunState.Yes || IsEmpty(c.Type) || IsHole(c.Type)) {
			return false;
		}
		BunEffect e = c.Type.Effect;
		return e != BunEffect.Wall && e != BunEffect.Bug && e != BunEffect.Mud && e != BunEffect.Pet;
	}

	// the colour a cell counts with in a line, Empty if none
	BunType ColourAt(int x, int y)
	{
		GridCell c = Cell(x, y);
		if (c == null || c.Type == null || (c.Bun != null && c.Bun.Status != BunState.Yes) || !IsMatch(c.Type)) {
			return BunType.Empty;
		}
		return c.Type.Set;
	}
	#endregion

	#region Lines
	// the cells of one colour through (x, y) along (dx, dy), (x, y) first
	List<GridCell> Line(int x, int y, int dx, int dy, BunType set)
	{
		List<GridCell> list = new List<GridCell>();
		list.Add(gameGrid[x, y]);
		for (int i=1; ColourAt(x-dx*i, y-dy*i) == set; i++) {
			list.Add(gameGrid[x-dx*i, y-dy*i]);
		}
		for (int i=1; ColourAt(x+dx*i, y+dy*i) == set; i++) {
			list.Add(gameGrid[x+dx*i, y+dy*i]);
		}
		return list;
	}

	bool HasLine(int x, int y, BunType set)
	{
		return set > BunType.Empty && (Line(x, y, 1, 0, set).Count >= 3 || Line(x, y, 0, 1, set).Count >= 3);
	}

	bool HasLine(SpriteBun bun)
	{
		return HasLine(bun.Col, bun.Row, ColourAt(bun.Col, bun.Row));
	}

	bool AnyLine()
	{
		for (int x=0; x<gameSize.columns; x++) {
			for (int y=0; y<gameSize.rows; y++) {
				if (HasLine(x, y, ColourAt(x, y))) {
					return true;
				}
			}
		}
		return false;
	}

	BunType RandomColour()
	{
		return Const.TypeArray[Random.Range(0, colors)];
	}
	#endregion

	/// <summary>
	/// 读取关卡文件: 格子类型, 冰块背景和游戏目标
	/// </summary>
	public void InitTableBunTypes()
	{
		TextAsset asset = Resources.Load("board/board." + (LoadingController.gameStatus.currentLevel + 1)) as TextAsset;
		JsonData jd = JsonMapper.ToObject(asset.text);
		colors = (int)jd["colors"];
		for (int x=0; x<Const.MAX_COLS_COUNT; x++) {
			for (int y=0; y<Const.MAX_ROWS_COUNT; y++) {
				GridCell c = gameGrid[x, y];
				// the last board's buns are spawned again for this one: they have no place yet
				if (c.Bun != null) {
					c.Bun.Col = -1;
					c.Bun.Row = -1;
					c.Bun = null;
				}
				if (Cell(x, y) != null) {
					c.Type = null;
				}
			}
		}
		JsonData list = jd["cells"];
		for (int i=0; i<list.Count; i++) {
			JsonData d = list[i];
			gameGrid[(int)d["x"], (int)d["y"]].Type = new TypeSet(Parse<BunEffect>(d["effect"]), Parse<BunType>(d["type"]), Parse<BunAction>(d["action"]), (int)d["count"]);
		}
		// the other cells get a random colour that makes no line
		List<BunType> free = new List<BunType>();
		for (int x=0; x<gameSize.columns; x++) {
			for (int y=0; y<gameSize.rows; y++) {
				BunTableController.Instance.setFrameBg(x, y, SpriteBunFrame.BUN_BAKC_EMPTY);
				if (gameGrid[x, y].Type != null) {
					continue;
				}
				free.Clear();
				for (int i=0; i<colors; i++) {
					if (!HasLine(x, y, Const.TypeArray[i])) {
						free.Add(Const.TypeArray[i]);
					}
				}
				gameGrid[x, y].Type = new TypeSet(BunEffect.Bun, free.Count > 0 ? free[Random.Range(0, free.Count)] : RandomColour(), BunAction.Move, 0);
			}
		}
		list = jd["backs"];
		for (int i=0; i<list.Count; i++) {
			JsonData d = list[i];
			BunTableController.Instance.setFrameBg((int)d["x"], (int)d["y"], (bool)d["double"] ? SpriteBunFrame.BUN_BAKC_DOUBLE : SpriteBunFrame.BUN_BAKC_SINGLE);
		}

		Target target = new Target();
		target.Set = Parse<TargetSet>(jd["set"]);
		target.Total = (int)jd["total"];
		target.Rest = target.Total;
		target.List = new ArrayList();
		list = jd["targets"];
		for (int i=0; i<list.Count; i++) {
			target.List.Add(new TargetValue(Parse<BunEffect>(list[i]["effect"]), BunType.Other, (int)list[i]["total"], 0));
		}
		LoadingController.gameTarget = target;
		holdBun = null;
		bugMove = false;
		tablePos = BunTableController.Instance.transform.position;
	}

	static T Parse<T>(JsonData d)
	{
		return (T)System.Enum.Parse(typeof(T), (string)d);
	}

	public void SetGridCellType(int x, int y, TypeSet type)
	{
		if (Cell(x, y) != null) {
			gameGrid[x, y].Type = type;
		}
	}

	// the whole board moved: every cell moves with it, and a bun still bouncing where it landed is put back on its cell
	public void CellPosReset()
	{
		Vector3 delta = BunTableController.Instance.transform.position - tablePos;
		tablePos += delta;
		for (int x=0; x<gameSize.columns; x++) {
			for (int y=0; y<gameSize.rows; y++) {
				cellPos[x, y] += delta;
				gameGrid[x, y].Bun.StopBounce();
				gameGrid[x, y].Bun.transform.position = cellPos[x, y];
			}
		}
	}

	// puts a bun into cell (x, y)
	void Place(SpriteBun bun, int x, int y)
	{
		bun.Col = x;
		bun.Row = y;
		gameGrid[x, y].Bun = bun;
		gameGrid[x, y].Type = bun.Type;
	}

	void Exchange(SpriteBun a, SpriteBun b)
	{
		int x = a.Col, y = a.Row;
		Place(a, b.Col, b.Row);
		Place(b, x, y);
	}

	/// <summary>
	/// 玩家操作: 先按下的泡泡与后碰到的相邻泡泡交换, 能消除才算一步
	/// </summary>
	public void TouchLogic(SpriteBun bun, int n)
	{
		if (!CanSwap(gameGrid[bun.Col, bun.Row])
			|| (LoadingController.gameTarget.Set == TargetSet.Move && LoadingController.gameTarget.Rest <= 0)) {
			holdBun = null;
			return;
		}
		SpriteBun a = holdBun;
		if (a == null || a.Status != BunState.Yes || Mathf.Abs(a.Col - bun.Col) + Mathf.Abs(a.Row - bun.Row) != 1) {
			holdBun = bun;
			return;
		}
		holdBun = null;
		a.TargetBun = bun;
		bun.TargetBun = a;
		Exchange(a, bun);
		if (HasLine(a) || HasLine(bun)) {
			a.Status = BunState.Exchage;
			bun.Status = BunState.Exchage;
			bugMove = true;
			if (LoadingController.gameTarget.Set == TargetSet.Move) {
				LoadingController.gameTarget.Rest--;
			}
		} else {
			Exchange(a, bun);
			a.Status = BunState.ReExchang;
			bun.Status = BunState.ReExchang;
		}
	}

	/// <summary>
	/// 消除经过这个泡泡的同色连线, 返回消除个数; 4连, 5连, L/T 形留下特殊泡泡, 其余聚到它身上
	/// </summary>
	public int DismissLogic(SpriteBun bun)
	{
		int x = bun.Col, y = bun.Row;
		BunType set = ColourAt(x, y);
		if (set <= BunType.Empty) {
			return 0;
		}
		List<GridCell> h = Line(x, y, 1, 0, set);
		List<GridCell> v = Line(x, y, 0, 1, set);
		List<GridCell> cells = new List<GridCell>();
		if (h.Count >= 3) {
			cells.AddRange(h);
		}
		if (v.Count >= 3) {
			foreach (GridCell c in v) {
				if (!cells.Contains(c)) {
					cells.Add(c);
				}
			}
		}
		if (cells.Count == 0) {
			return 0;
		}
		BunEffect effect = BunEffect.Bun;
		if (h.Count >= 5 || v.Count >= 5) {
			effect = BunEffect.Bombo_Five;
		} else if (h.Count >= 3 && v.Count >= 3) {
			effect = BunEffect.Bombo_T_Shape;
		} else if (h.Count == 4) {
			effect = BunEffect.Bombo_Four_H;
		} else if (v.Count == 4) {
			effect = BunEffect.Bombo_Four_V;
		}
		if (!IsPlain(bun.Type)) {
			effect = BunEffect.Bun;
		}
		int count = cells.Count;
		foreach (GridCell c in cells) {
			if (c.Type.Effect == BunEffect.Score) {
				count *= Mathf.Max(1, c.Type.Count);
			}
			// plain buns gather to the new special, the others take the hit
			if (effect != BunEffect.Bun && IsPlain(c.Type)) {
				if (c.Bun != bun) {
					c.Bun.TargetBun = bun;
					c.Bun.Status = BunState.Gather;
				}
			} else {
				Hit(c);
			}
		}
		if (effect != BunEffect.Bun) {
			bun.Type = new TypeSet(effect, set, BunAction.Move, 0);
			bun.SetBunImage();
		}
		return count;
	}

	void Hit(GridCell c)
	{
		if (c.Type.Effect == BunEffect.Counter) {
			c.Bun.Type = new TypeSet(BunEffect.Counter, c.Type.Set, c.Type.Action, c.Type.Count - 1);
		}
		c.Bun.Status = BunState.Die;
	}

	int Kill(List<GridCell> list)
	{
		foreach (GridCell c in list) {
			Hit(c);
		}
		return list.Count;
	}

	#region Fall and refill
	// moves a bun into the empty cell (x, y); that cell's empty bun takes the bun's old place
	void Move(SpriteBun bun, int x, int y, BunState state)
	{
		SpriteBun empty = gameGrid[x, y].Bun;
		int ox = bun.Col, oy = bun.Row;
		Place(bun, x, y);
		Place(empty, ox, oy);
		empty.transform.position = cellPos[ox, oy];
		bun.TargetPosition = cellPos[x, y];
		bun.Status = state;
	}

	public void CheckTableBunFall()
	{
		bool fell = false;
		for (int x=0; x<gameSize.columns; x++) {
			fell |= BunFallColumn(x, 0);
		}
		if (fell) {
			return;
		}
		// nothing falls straight down: a bun (not a pet, collected only by falling) blocked below slides to a free cell below beside it
		for (int y=1; y<gameSize.rows; y++) {
			for (int x=0; x<gameSize.columns; x++) {
				GridCell c = gameGrid[x, y];
				int to = CanFall(c) && c.Type.Effect != BunEffect.Pet ? FindPositionToLeftX(c) : -1;
				if (to >= 0) {
					Move(c.Bun, to, y - 1, BunState.Left);
				}
			}
		}
	}

	// the movable buns of column x from row y up fall as far as they can
	public bool BunFallColumn(int x, int y)
	{
		bool fell = false;
		for (int j=y; j<gameSize.rows; j++) {
			GridCell c = gameGrid[x, j];
			int to = CanFall(c) ? FindPositionToFallY(c) : -1;
			if (to >= 0) {
				Move(c.Bun, x, to, BunState.Fall);
				fell = true;
			}
		}
		return fell;
	}

	// the lowest free cell under the bun, through free cells and holes, or -1
	public int FindPositionToFallY(GridCell cell)
	{
		int to = -1;
		for (int j=cell.y-1; j>=0; j--) {
			GridCell c = gameGrid[cell.x, j];
			if (IsFree(c)) {
				to = j;
			} else if (!IsHole(c.Type)) {
				break;
			}
		}
		return to;
	}

	// the column beside whose cell one row down is free and gets nothing from above, or -1
	public int FindPositionToLeftX(GridCell cell)
	{
		if (cell.y == 0 || IsFree(gameGrid[cell.x, cell.y - 1])) {
			return -1;
		}
		for (int i=0; i<2; i++) {
			GridCell c = Cell(cell.x + DX[i], cell.y - 1);
			TypeSet above = c == null ? null : Above(c);
			if (above != null && above.Action == BunAction.Locked && IsFree(c)) {
				return c.x;
			}
		}
		return -1;
	}

	// the first bun above the cell, past empty cells and holes, or null
	TypeSet Above(GridCell cell)
	{
		for (int j=cell.y+1; j<gameSize.rows; j++) {
			TypeSet t = gameGrid[cell.x, j].Type;
			if (!IsEmpty(t) && !IsHole(t)) {
				return t;
			}
		}
		return null;
	}

	/// <summary>
	/// 没有泡泡能落入的空格子: 新的随机颜色从上面进来
	/// </summary>
	public void CheckTableBunEmpty()
	{
		for (int x=0; x<gameSize.columns; x++) {
			for (int y=0; y<gameSize.rows; y++) {
				GridCell c = gameGrid[x, y];
				if (!IsFree(c)) {
					continue;
				}
				TypeSet above = Above(c);
				if (above != null && above.Action == BunAction.Move) {
					continue;
				}
				SpriteBun bun = c.Bun;
				bun.Type = new TypeSet(BunEffect.Bun, RandomColour(), BunAction.Move, 0);
				bun.transform.localScale = BunTableController.normalScaleVector3;
				bun.transform.position = cellPos[x, gameSize.rows - 1] + cellPos[x, 1] - cellPos[x, 0];
				bun.TargetPosition = cellPos[x, y];
				bun.Status = BunState.Reborn;
			}
		}
	}

	// the number of rows up to the highest one holding a bun
	public int CheckTableMaxRow()
	{
		for (int y=gameSize.rows-1; y>=0; y--) {
			for (int x=0; x<gameSize.columns; x++) {
				if (!IsEmpty(gameGrid[x, y].Type) && !IsHole(gameGrid[x, y].Type)) {
					return y + 1;
				}
			}
		}
		return 0;
	}
	#endregion

	#region Tips and rebuild
	// the two cells of a swap that makes a line, or an empty list
	List<GridCell> FindMove()
	{
		List<GridCell> list = new List<GridCell>();
		for (int x=0; x<gameSize.columns; x++) {
			for (int y=0; y<gameSize.rows; y++) {
				for (int i=1; i<4; i+=2) {
					GridCell a = gameGrid[x, y], b = Cell(x + DX[i], y + DY[i]);
					if (!CanSwap(a) || !CanSwap(b)) {
						continue;
					}
					SpriteBun p = a.Bun, q = b.Bun;
					Exchange(p, q);
					bool line = HasLine(p) || HasLine(q);
					Exchange(p, q);
					if (line) {
						list.Add(a);
						list.Add(b);
						return list;
					}
				}
			}
		}
		return list;
	}

	public List<GridCell> TipsShow()
	{
		if (LoadingController.runingBunCount != 0) {
			return new List<GridCell>();
		}
		return FindMove();
	}

	/// <summary>
	/// 无可消除时重新打乱可移动泡泡的颜色, 直到有一步可走
	/// </summary>
	public void RebuildTable()
	{
		if (LoadingController.runingBunCount != 0) {
			return;
		}
		List<GridCell> cells = new List<GridCell>();
		List<BunType> sets = new List<BunType>();
		for (int x=0; x<gameSize.columns; x++) {
			for (int y=0; y<gameSize.rows; y++) {
				if (CanSwap(gameGrid[x, y]) && IsMatch(gameGrid[x, y].Type)) {
					cells.Add(gameGrid[x, y]);
					sets.Add(gameGrid[x, y].Type.Set);
				}
			}
		}
		for (int n=0; n<1000; n++) {
			for (int i=sets.Count-1; i>=0; i--) {
				int k = Random.Range(0, i + 1);
				BunType s = sets[k];
				sets[k] = sets[i];
				sets[i] = s;
				cells[i].Type.Set = s;
			}
			if (!AnyLine() && FindMove().Count > 0) {
				break;
			}
		}
		foreach (GridCell c in cells) {
			c.Bun.Status = BunState.Rebuild;
		}
	}
	#endregion

	#region Areas
	// the cells in the rectangle that can be hit
	List<GridCell> Area(int x0, int y0, int x1, int y1)
	{
		List<GridCell> list = new List<GridCell>();
		for (int x=x0; x<=x1; x++) {
			for (int y=y0; y<=y1; y++) {
				if (CanHit(Cell(x, y))) {
					list.Add(gameGrid[x, y]);
				}
			}
		}
		return list;
	}

	public List<GridCell> GetBombCell(int x, int y)
	{
		return Area(x - 1, y - 1, x + 1, y + 1);
	}

	public List<GridCell> GetCrossCell(int x, int y)
	{
		List<GridCell> list = Area(0, y, gameSize.columns - 1, y);
		foreach (GridCell c in Area(x, 0, x, gameSize.rows - 1)) {
			if (c.y != y) {
				list.Add(c);
			}
		}
		return list;
	}

	public List<GridCell> GetColourCell(int x, int y)
	{
		BunType set = gameGrid[x, y].Type.Set;
		List<GridCell> list = Area(0, 0, gameSize.columns - 1, gameSize.rows - 1);
		list.RemoveAll(c => set <= BunType.Empty || c.Type.Set != set);
		return list;
	}

	public List<GridCell> GetPushCell(int x, int y)
	{
		return Area(0, y, gameSize.columns - 1, y);
	}

	public int KillRow(int row)
	{
		return Kill(Area(0, row, gameSize.columns - 1, row));
	}

	public int KillCol(int col)
	{
		return Kill(Area(col, 0, col, gameSize.rows - 1));
	}

	public int Kill3X3(SpriteBun bun)
	{
		return bun == null ? 0 : Kill(Area(bun.Col - 1, bun.Row - 1, bun.Col + 1, bun.Row + 1));
	}

	public int Kill5X5(SpriteBun bun)
	{
		return bun == null ? 0 : Kill(Area(bun.Col - 2, bun.Row - 2, bun.Col + 2, bun.Row + 2));
	}

	public Vector3 GetRowCenterPosition(int row)
	{
		return (cellPos[0, row] + cellPos[gameSize.columns - 1, row]) / 2;
	}

	public Vector3 GetColCenterPosition(int col)
	{
		return (cellPos[col, 0] + cellPos[col, gameSize.rows - 1]) / 2;
	}

	// the neighbours that react to a cleared bun: grass, guide, bug and mud
	public void GetNextCells(int x, int y, ref ArrayList list)
	{
		for (int i=0; i<4; i++) {
			GridCell c = Cell(x + DX[i], y + DY[i]);
			if (c == null || c.Bun == null || c.Bun.Status != BunState.Yes) {
				continue;
			}
			BunEffect e = c.Type.Effect;
			if (e == BunEffect.Grass || e == BunEffect.Guid || e == BunEffect.Bug || e == BunEffect.Mud) {
				list.Add(c);
			}
		}
	}

	// a plain neighbour a bug spreads to, once after each move when the board has settled
	public GridCell GetBugSonCell(int x, int y)
	{
		if (!bugMove || LoadingController.runingBunCount != 0) {
			return null;
		}
		List<GridCell> list = new List<GridCell>();
		for (int i=0; i<4; i++) {
			GridCell c = Cell(x + DX[i], y + DY[i]);
			if (c != null && c.Bun != null && c.Bun.Status == BunState.Yes && IsPlain(c.Type)) {
				list.Add(c);
			}
		}
		if (list.Count == 0) {
			return null;
		}
		bugMove = false;
		return list[Random.Range(0, list.Count)];
	}

	public GridCell GetRandomCellTool()
	{
		List<GridCell> list = Area(0, 0, gameSize.columns - 1, gameSize.rows - 1);
		list.RemoveAll(c => !IsPlain(c.Type));
		return list.Count == 0 ? null : list[Random.Range(0, list.Count)];
	}

	public GridCell GetComboRandomCell()
	{
		return GetRandomCellTool();
	}
	#endregion
}
