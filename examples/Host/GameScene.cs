// The game scene "EasyClixClassic" built in code (what the engine would load from its scene file), and the game screen as text.
using System;
using System.Linq;
using System.Text;
using AnimationOrTween;
using UnityEngine;
using static Scenes;

/// <summary>
/// Build creates the scene's objects and fills the static fields that Describe and CellScreenPoint
/// read afterwards, so those two methods depend on Build having run.
/// </summary>
public static class GameScene
{
	// layers seen by the game camera (buns), the HUD camera (bottom bar, rocket, menu button) and the dialog camera
	const int GameLayer = 8, HudLayer = 9, FrontLayer = 10;
	/// <summary>
	/// Set in Build before any Hud call; Hud and At convert between its screen points and world
	/// positions.
	/// </summary>
	static Camera hud;
	/// <summary>
	/// Dialogs and button groups that Describe checks with Shown; the last slot is filled with the
	/// swap hint later in Build.
	/// </summary>
	static GameObject[] panels = new GameObject[0];
	/// <summary>
	/// The four tool items, then the rocket meter; Describe reads tools[0] to tools[3] for the
	/// tools and tools[4] for the rocket.
	/// </summary>
	static Transform[] tools = new Transform[0];
	static RocketLogic rocket;
	static Transform shop;

	public static void Register() => Driver.AddScene("EasyClixClassic", Build);

	/// <summary>
	/// Adds a label when text is given and, with a target, a ButtonMessage that sends method to it;
	/// unlike Scenes' Button, no collider is added.
	/// </summary>
	static GameObject Btn(string name, GameObject parent, string text, GameObject target = null, string method = null)
	{
		GameObject b = Obj(name, parent);
		if (text != null) Add<UILabel>(b).text = text;
		if (target != null) Wire(b, target, method);
		return b;
	}
	// a dialog (inactive until shown) with its show clip
	static GameObject Panel(string name, string clip, float length = 0.5f)
	{
		GameObject p = Obj(name);
		p.SetActive(false);
		// Dialogs sit at z 831, the same depth Hud and the rockets use for their screen-to-world
		// points.
		p.transform.position = new Vector3(0, 0, 831);
		Add<UIPanel>(p);
		// Clip makes an empty clip, so playing the show clip only takes the given time.
		Add<Animation>(p).AddClip(Clip(length), clip);
		return p;
	}
	static Camera Cam(string name, Vector3 pos, int layer, float depth)
	{
		Camera c = Add<Camera>(Obj(name));
		c.transform.position = pos;
		// Each camera draws only its one layer; a higher depth draws later, so dialogs go over the
		// HUD and the HUD over the buns.
		c.cullingMask = 1 << layer;
		c.depth = depth;
		return c;
	}
	// the bottom-left anchor of the HUD: its children's local positions are what GuiDrag and RocketLogic compute
	static GameObject Anchor(string name)
	{
		GameObject a = Obj(name);
		a.transform.position = new Vector3(-256, -460, 831);
		a.transform.localScale = Vector3.one * 1.18f;
		return a;
	}
	// a HUD object under an anchor at screen point x y, pressable when size > 0
	static GameObject Hud(string name, GameObject anchor, float x, float y, float size = 0)
	{
		GameObject g = Obj(name, anchor);
		// The world point of screen x y at depth 831 under the HUD camera; setting the position
		// after parenting keeps that world point, so the local position comes out relative to the
		// anchor's offset and its 1.18 scale.
		g.transform.position = hud.ScreenToWorldPoint(new Vector3(x, y, 831));
		// The HUD layer and a collider are given only when a size is set; size 0 leaves an object
		// on the default layer with no collider.
		if (size > 0) { g.layer = HudLayer; Add<BoxCollider>(g).size = new Vector3(size, size, 10); }
		return g;
	}

	static void Build()
	{
		// The game camera stands at 240 400, the middle of the 480x800 screen that the commands
		// use.
		Camera game = Cam("Camera-Game-3D", new Vector3(240, 400, -52), GameLayer, 0);
		game.orthographicSize = 400;
		hud = Cam("Camera-UIRoot3D", Vector3.zero, HudLayer, 1);
		Cam("Camera-UIRoot3D-Front", Vector3.zero, FrontLayer, 2);

		// the board (before the game controller, so its falls start in the frame a line clears): buns, their back frames (ice) and corner sprites are pooled from templates
		GameObject table = Obj("BunTable");
		// The board stays inactive while its prefabs and fields are assigned, so
		// BunTableController's Awake runs on activation, after they are set.
		table.SetActive(false);
		Add<Animation>(table).AddClip(Clip(1f), "ShowBunTable");
		Add<AudioSource>(table).loop = true;
		BunTableController btc = Add<BunTableController>(table);
		btc.bunPrefab = Driver.Prefab("SpriteBun");
		// Buns go on the game layer, the only layer the game camera draws, and clones of the
		// prefab keep that layer.
		btc.bunPrefab.layer = GameLayer;
		Add<tk2dSprite>(btc.bunPrefab);
		Add<SpriteBun>(btc.bunPrefab);
		btc.bunFramePrefab = Driver.Prefab("SpriteBunFrame");
		Add<tk2dSprite>(btc.bunFramePrefab);
		Add<SpriteBunFrame>(btc.bunFramePrefab);
		// Each bun frame holds a board sprite as a child.
		Obj("SpriteBunBoard", btc.bunFramePrefab, typeof(tk2dSprite));
		btc.bunCorner = Driver.Prefab("SpriteBunCorner");
		Add<tk2dSprite>(btc.bunCorner);
		Add<MeshRenderer>(btc.bunCorner);
		table.SetActive(true);

		GameObject glo = Obj("_GameLevelController");
		GameLevelController glc = Add<GameLevelController>(glo);
		glc.gameCamera2D = game;
		glc.normalScreenWidth = 400;
		glc.normalBoardBottomPos = 80;
		// Both shade layers are root objects outside any dialog.
		glc.shadeBackGround = Sprite<UISprite>("Sprite-Shade", null, "shade");
		glc._filledaprite2 = Sprite<UIFilledSprite>("DarkLayer-Shade", null, "dark");


		// dialogs
		GameObject stageClear = Panel("Panel-StageClear", "ShowStageClear", 1f);
		Add<AudioSource>(stageClear);
		GameObject box = Obj("DialogBox", stageClear);
		Label("TotalStarNumber", Obj("StageClear", box));
		foreach (string s in new[] { "Left", "Center", "Right" }) Sprite<UISprite>("Grade-" + s, box, "tips_star_no_" + s.ToLower());
		glc.GameWinHighScore = Label("Label-HighScore", box);
		GameObject buttons = Obj("Group-StageClear-Buttons", box);
		// Next plays the clip backwards, the dialog is disabled when it ends, and then
		// OnStageClearHided goes to the game controller.
		Play(Btn("Button-StageClear_Next", buttons, "Next"), stageClear, "ShowStageClear", false, glo, "OnStageClearHided");
		Btn("Button-StageClear_Quit", buttons, "Quit", glo, "SaveAndQuitGameStageClear");
		Add<DialogStageClearController>(stageClear);
		// A bare object with no label or collider: a click message sent to it plays the dialog
		// forward and reports OnStageClearShowed.
		Play(Obj("Button-StageClear_Show"), stageClear, "ShowStageClear", true, glo, "OnStageClearShowed");
		glc.panelStageClear = stageClear;

		GameObject gameOver = Panel("Panel-GameOver", "ShowGameOver", 1f);
		box = Obj("DialogBox", gameOver);
		Label("TotalStarNumber", box);
		glc.GameOverHighScore = Label("Label-HighScore", box);
		GameObject normal = Obj("Group-NormalGameOver", box);
		Btn("Button-GameOver_Retry", normal, "Retry", glo, "QuitGame");
		Btn("Button-GameOver_Quit", normal, "Quit", glo, "SaveAndQuitGame");
		Add<DialogGameOverController>(gameOver);
		Play(Obj("Button-GameOver_Show"), gameOver, "ShowGameOver", true, glo, "OnGameOverShowed");
		glc.panelGameOver = gameOver;

		// The pause menu is assigned to the controller in the same statement that creates it.
		GameObject menu = glc.panelGameMenu = Panel("Panel-PopupMenu", "ShowPopupMenu");
		glc.PauseHighScore = Label("Label-HighScore", menu);
		Play(Btn("Button-PopupMenu_Resume", menu, "Resume"), menu, "ShowPopupMenu", false, glo, "OnPopupMenuHided");
		Btn("Button-PopupMenu_Retry", menu, "Retry", glo, "QuitGame");
		Btn("Button-PopupMenu_Quit", menu, "Quit", glo, "SaveAndQuitGameWithPlaying");

		GameObject step = glc.panelStepTip = Panel("Panel-StepTip", "ShowDialogs");
		glc._filledsprite = Sprite<UIFilledSprite>("DarkLayer-FullScreen", step, "dark");
		// The full-screen dark layer starts disabled, so Widgets leaves it out of the step-tip
		// listing until it is enabled.
		glc._filledsprite.enabled = false;
		Label("Label-StepTip", step, "+3 moves for 100 coins?");
		Btn("Button-StepTip_Buy", step, "Buy", glo, "OnBuyStep");
		// The close button plays the dialog back and reports OnPayForStepTipClosed when it
		// finishes.
		Play(Btn("Button-StepTip_Close", step, "X"), step, "ShowDialogs", false, glo, "OnPayForStepTipClosed");

		GameObject buyItem = Panel("Panel_BuyItem", "ShowDialogs");
		BuyItemDialog bid = Add<BuyItemDialog>(buyItem);
		bid.TotalCoin = Label("Label-TotalCoin", buyItem);
		bid.Price = Label("Label-Price", buyItem);
		bid.Item = Sprite<UISlicedSprite>("Sprite-Item", buyItem, "");
		Btn("Button_BuyItem", buyItem, "Buy", buyItem, "BuyItem");
		// Closing the buy dialog only plays it back and disables it, with no callback.
		Play(Btn("Button_BuyItemClose", buyItem, "X"), buyItem, "ShowDialogs", false);
		// An empty dialog, handed to every tool's GuiDrag as its free-coin dialog.
		GameObject freeCoin = Panel("Panel-FreeCoin", "ShowDialogs");

		GameObject tips = Panel("Panel-Tips", "ShowTipsDialogs");
		Sprite<UISprite>("Sprite (tips)", tips, "");
		// This order is the order of Describe's shown line; the null slot becomes the swap hint
		// below, and Shown counts a null as not shown.
		panels = new[] { stageClear, buttons, gameOver, normal, menu, step, buyItem, tips, null };

		// the target bar: level, moves, score and goal
		GameObject target = Obj("Panel-Target", null, typeof(UIPanel));
		Add<Animation>(target).AddClip(Clip(1.5f), "ShowTargetBar");
		foreach (string l in new[] { "Label_Level", "Label_Type", "Label_Score", "Label_Target", "Label_score_number1", "Label_score_number2", "Label_score_number3" }) Label(l, target);
		// A sprite named Sprit_text_X gets sprite text_X, because Substring(11) drops the
		// 11-character prefix (Sprit_text_score gives text_score); the others get an empty sprite
		// name.
		foreach (string s in new[] { "Background_Type", "Sprit_type", "Sprit_target1", "Sprit_target2", "Sprit_target3", "Sprit_text_score", "Sprit_text_guid", "Sprit_text_pet" })
			Sprite<UISprite>(s, target, s.StartsWith("Sprit_text_") ? "text_" + s.Substring(11) : "");
		UserDataController udc = Add<UserDataController>(target);
		udc.spCageText = Sprite<UISprite>("Sprit_text_cage", target, "text_cage");
		udc.spColorText = Sprite<UISprite>("Sprit_text_color", target, "text_color");
		udc.spCounterText = Sprite<UISprite>("Sprit_text_counter", target, "text_counter");

		GameObject suspend = Obj("Group-GameButtonSuspend");
		// The menu button sits at screen 40 760 with a 60-unit collider, under a plain root rather
		// than an Anchor.
		GameObject menuButton = Hud("Button_ShowMenu", suspend, 40, 760, 60);
		Add<UILabel>(menuButton).text = "Menu";
		// A click both plays the pause menu forward, reporting OnPopupMenuShowed when it finishes,
		// and sends OnButtonClick_ShowMenu to the game controller.
		Play(menuButton, menu, "ShowPopupMenu", true, glo, "OnPopupMenuShowed");
		Wire(menuButton, glo, "OnButtonClick_ShowMenu");
		TargetBarPositionStatus tbs = Add<TargetBarPositionStatus>(target);
		tbs.panelTarget = target.GetComponent<UIPanel>();
		tbs.pause = menuButton;

		// the bottom bar: four tools to drag onto the board, their stock, lock, buy (+) and get-coins buttons
		GameObject shop = glc.bottomShop = Anchor("BottomShop");
		// Kept for Describe, which finds the Lock, Button_Add and Button_BuyCoin children by name.
		GameScene.shop = shop.transform;
		BottomShopLogic bsl = Add<BottomShopLogic>(shop);
		string[] art = { "bomb_move", "cross_move", "colour_green", "push_move" };
		GuiDrag[] drags = new GuiDrag[4];
		for (int i = 0; i < 4; i++)
		{
			// The items sit at x 60, 160, 260 and 360 along y 50, each with a 50-unit collider.
			float x = 60 + 100 * i;
			GameObject item = Hud("ShopItem" + (i + 1), shop, x, 50, 50);
			Add<UISlicedSprite>(item).spriteName = art[i];
			drags[i] = Add<GuiDrag>(item);
			drags[i].parentCamera = hud;
			drags[i].freeCoinDialog = freeCoin;
			drags[i].ToolName = i + 1;
			string n = (i + 1).ToString();
			// Sets BottomShopLogic's public field named by field plus the item number, for example
			// Tween1 for the first item; GetField returns null for a name the class lacks, so
			// every such field must exist.
			void Set(string field, object v) => typeof(BottomShopLogic).GetField(field + n).SetValue(bsl, v);
			Set("Tween", Add<TweenScale>(item));
			Set("ItemPrice", Label("Price" + n, shop));
			Set("ItemNum", Sprite<UISprite>("Num" + n, shop, "num_bg"));
			Set("Lock", Sprite<UISprite>("Lock" + n, shop, "bun_lock"));
			// The + button opens the buy-item dialog forward and also sends it OnBuyItemOpen, with
			// this button when the handler takes a GameObject.
			GameObject add = Play(Btn("Button_Add" + n, shop, "+"), buyItem, "ShowDialogs", true).gameObject;
			Wire(add, buyItem, "OnBuyItemOpen");
			Set("Add", add);
			Set("BuyCoin", Btn("Button_BuyCoin" + n, shop, "coins", glo, "BuyCoin"));
		}
		// The touch handler on the game controller gets the four tool items in order.
		ObjectOnMouseDownByTouchs touch = Add<ObjectOnMouseDownByTouchs>(glo);
		(touch.clickItem1, touch.clickItem2, touch.clickItem3, touch.clickItem4) = (drags[0].gameObject, drags[1].gameObject, drags[2].gameObject, drags[3].gameObject);

		// the rocket meter (press it when full) and one rocket per column
		GameObject rockets = Anchor("Panel-Rocket");
		// The meter sits at screen 430 760 with a 50-unit collider.
		GameObject meter = Hud("Rocket", rockets, 430, 760, 50);
		rocket = Add<RocketLogic>(meter);
		rocket.parentCamera = hud;
		rocket.texturePrefix = "sprite731bar-";
		// Eight parts, each starting on its gray sprite (the prefix, the part number, then _gray);
		// Describe counts parts whose sprite no longer ends in _gray as filled.
		rocket.partArray = Enumerable.Range(1, 8).Select(i => Sprite<UISlicedSprite>("Part" + i, meter, rocket.texturePrefix + i + "_gray")).ToArray();
		rocket.rocketFlare = Sprite<UISprite>("RocketFlare", meter, "rocket_flare").gameObject;
		rocket.rocketArray = Enumerable.Range(1, 8).Select(i => Sprite<UISprite>("Rocket" + i, rockets, "rocket")).ToArray();
		// The eight rockets start hidden at screen 240 790, and each has its own fly logic.
		foreach (UISprite r in rocket.rocketArray) { r.transform.position = hud.ScreenToWorldPoint(new Vector3(240, 790, 831)); r.enabled = false; Add<RocketFlyLogic>(r.gameObject); }
		// The rocket meter is appended last, so it becomes tools[4].
		tools = drags.Select(d => d.transform).Append(meter.transform).ToArray();

		// floating score labels
		GameObject center = Obj("Anchor-Center");
		center.transform.position = new Vector3(0, 0, 831);
		Add<UIAnchor>(center).uiCamera = hud;
		GameObject bar = Obj("BunLabelBar", center);
		// Inactive while its prefabs are set, as with the board, so its controller's Awake sees
		// them.
		bar.SetActive(false);
		BunLabelBarController blc = Add<BunLabelBarController>(bar);
		blc.labelFontWithScore = Driver.Prefab("Label-Score");
		Add<UILabel>(blc.labelFontWithScore);
		Add<NGUIFadeTween>(blc.labelFontWithScore);
		blc.petPrefab = Driver.Prefab("Pet");
		Add<UISprite>(blc.petPrefab).spriteName = "pet";
		Add<PetFlyingLogic>(blc.petPrefab);
		// Found by name, which works only because the target bar was built earlier and is active;
		// GameObject.Find skips inactive objects.
		blc.petTarget = GameObject.Find("Sprit_target3");
		bar.SetActive(true);

		// the first level's swap hint and the tools' tips
		GameObject teachGo = Obj("Teach");
		Teach teach = Add<Teach>(teachGo);
		// Same dependency: the level and score labels come from the target bar built above.
		teach.current_level = GameObject.Find("Label_Level").GetComponent<UILabel>();
		teach.current_score = GameObject.Find("Label_Score").GetComponent<UILabel>();
		teach.Collider_obj = Obj("Collider-Teach", teachGo);
		teach.handmove = Obj("HandMove", teachGo);
		// The swap hint also becomes the last panels entry, so Describe reports it while it is
		// shown.
		teach.TishiShow = panels[8] = Sprite<UISprite>("TishiShow", teachGo, "hand_swap_tip").gameObject;
		Sprite<UISprite>("Spritehei", null, "");
		GameObject showTeach = Obj("BottonShowTeach");
		BottonShowTeach bst = Add<BottonShowTeach>(showTeach);
		bst.BlackCollider_OBj = Obj("BlackCollider", showTeach);
		bst.Tips_Obj = tips;
		bst.score = teach.current_score;
		(bst.HandMoveObj1, bst.HandMoveObj2, bst.HandMoveObj3, bst.HandMoveObj4) = (Obj("HandMove1", showTeach), Obj("HandMove2", showTeach), Obj("HandMove3", showTeach), Obj("HandMove4", showTeach));
		(bst.Colliders2, bst.Colliders3, bst.Colliders4) = (Obj("Colliders2", showTeach), Obj("Colliders3", showTeach), Obj("Colliders4", showTeach));
	}

	// the screen point of a board cell's bun
	public static Vector3 CellScreenPoint(int col, int row)
	{
		// No board, no cell at that column and row, or a cell without a bun all throw
		// ArgumentException, which Execute answers as bad arguments.
		GridCell cell = BunTableController.Instance == null ? null : BunTableController.Instance.GetGridCellByXY(col, row);
		if (cell == null || cell.Bun == null) throw new ArgumentException("no cell " + col + " " + row);
		// The bun's world position goes through the game camera; z is dropped so the point can go
		// straight to the mouse.
		Vector3 p = GameLevelController.Instance.GameCamera.WorldToScreenPoint(cell.Bun.transform.position);
		return new Vector3(p.x, p.y, 0);
	}

	// shown: active and not moved off the screen or played back
	public static bool Shown(GameObject g)
	{
		// activeInHierarchy also fails when any parent is inactive.
		if (g == null || !g.activeInHierarchy) return false;
		Vector3 p = g.transform.localPosition;
		// Any local coordinate beyond 2000 counts as moved off the screen.
		if (Mathf.Abs(p.x) > 2000 || Mathf.Abs(p.y) > 2000 || Mathf.Abs(p.z) > 2000) return false;
		Animation a = g.GetComponent<Animation>();
		// An Animation that is still playing counts as shown; once stopped, any state with
		// negative speed means its clip last ran backwards, which counts as closed.
		return a == null || a.isPlaying || a.Cast<AnimationState>().All(s => s.speed >= 0);
	}

	/// <summary>
	/// The tool's HUD screen point, rounded to whole pixels.
	/// </summary>
	static string At(Transform t) { Vector3 p = hud.WorldToScreenPoint(t.position); return " at " + Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y); }

	// effect codes in BunEffect order (Colour clr, Cross crs, Second sec, Score sc, Counter cnt, Bombo_T_Shape T, Bombo_Five 5, Bombo_Four_H/V H V)
	static readonly string[] Fx = { "", "pet", "cage", "wood", "wall", "bug", "son", "gras", "guid", "clr", "bomb", "push", "crs", "mud", "sec", "sc", "step", "cnt", "T", "5", "H", "V", "back", "bk1", "bk2" };

	static string Cell(GridCell cell)
	{
		SpriteBun bun = cell.Bun;
		// A missing or inactive bun gives an empty string, which shows as a blank column on the
		// board.
		if (bun == null || !bun.gameObject.activeSelf) return "";
		TypeSet t = bun.Type;
		string st = bun.Status.ToString().ToLower();
		// The plain Bun effect adds nothing; any other adds + and its code from Fx, indexed by the
		// effect's numeric value.
		string e = t.Effect == BunEffect.Bun ? "" : "+" + Fx[(int)t.Effect];
		// Ice comes from the frame's image name: = for double and - for single; any other frame
		// shows nothing.
		string ice = cell.Frame == null ? "" : cell.Frame.ImageName == SpriteBunFrame.BUN_BAKC_DOUBLE ? "=" : cell.Frame.ImageName == SpriteBunFrame.BUN_BAKC_SINGLE ? "-" : "";
		// Then come the set's first letter (# for Other, . for Empty), the effect, any count above
		// zero, a * when a non-empty bun's y scale differs from normal by more than 0.01, and @
		// with up to four letters of a state other than Yes. A bun of a set starting with B, on
		// double ice, with no effect, mid-bounce, shows as =B*.
		return ice + (t.Set == BunType.Other ? "#" : t.Set == BunType.Empty ? "." : t.Set.ToString().Substring(0, 1)) + e + (t.Count > 0 ? t.Count.ToString() : "")
			+ (t.Set != BunType.Empty && Mathf.Abs(bun.transform.localScale.y - BunTableController.normalScaleVector3.y) > 0.01f ? "*" : "")
			+ (bun.Status == BunState.Yes ? "" : "@" + st.Substring(0, Math.Min(4, st.Length)));
	}

	// level, moves or time, score, goals, panels, tools, rocket and the board, one line per row from the top
	public static string Describe()
	{
		// With no board or no goal list yet, there is no game to describe.
		Target t = LoadingController.gameTarget;
		if (BunTableController.Instance == null || t.List == null) return "(the game has not started)";
		GameStatus s = LoadingController.gameStatus;
		var sb = new StringBuilder();
		// The level is counted from 0 internally and shown from 1; the limit reads as moves or
		// seconds depending on the target's kind.
		sb.AppendLine("level " + (s.currentLevel + 1) + ", " + (t.Set == TargetSet.Move ? "moves" : "seconds") + " left " + t.Rest + " of " + t.Total
			+ ", score " + s.totalScore + ", stars " + s.stars + ", " + s.playStatus);
		// Each goal shows its effect, then its bun type when above Empty, then rest/total.
		sb.AppendLine("goal: " + string.Join(", ", t.List.Cast<TargetValue>().Select(v => v.Effect + (v.Type > BunType.Empty ? " " + v.Type : "") + " " + v.Rest + "/" + v.Total)));
		string[] shown = panels.Where(Shown).Select(p => p.name).ToArray();
		if (shown.Length > 0) sb.AppendLine("shown: " + string.Join(", ", shown));
		CoinDbo dbo = new CoinDbo();
		string[] keys = { CoinDbo.KEY_TOOL_BOMB, CoinDbo.KEY_TOOL_THUNDER, CoinDbo.KEY_TOOL_BALLOON, CoinDbo.KEY_TOOL_BULLDOZER };
		// Gives the name of a bottom-bar child when that child is active, otherwise an empty
		// string.
		string On(string name) => shop.Find(name).gameObject.activeSelf ? " " + name : "";
		// Tool counts come from CoinDbo, using the four keys in item order; a visible lock prints
		// locked, otherwise the line shows the item's position and which of its + and coins
		// buttons are active.
		sb.AppendLine("tools: " + string.Join(", ", Enumerable.Range(0, 4).Select(i => new[] { "bomb", "cross", "colour", "bulldozer" }[i] + " " + dbo.GetToolNumByName(keys[i])
			+ (On("Lock" + (i + 1)) != "" ? " locked" : At(tools[i]) + On("Button_Add" + (i + 1)) + On("Button_BuyCoin" + (i + 1))))));
		// The rocket line gives the filled parts out of eight, ready when the flare is active, and
		// the meter's position; the menu button is named only while it is active.
		sb.AppendLine("rocket " + rocket.partArray.Count(p => !p.spriteName.EndsWith("_gray")) + "/" + rocket.partArray.Length + (rocket.rocketFlare.activeSelf ? " ready" : "") + At(tools[4])
			+ (GameObject.Find("Button_ShowMenu") != null ? ", menu button Button_ShowMenu" : ""));
		// Rows print from the top, so the highest row comes first; each cell is padded to 8
		// characters so the columns line up with the index line under the board.
		for (int r = LoadingController.gameSize.rows - 1; r >= 0; r--)
			sb.AppendLine(r.ToString().PadLeft(2) + " |" + string.Concat(Enumerable.Range(0, LoadingController.gameSize.columns).Select(c => Cell(BunTableController.Instance.GetGridCellByXY(c, r)).PadRight(8))).TrimEnd());
		sb.AppendLine("    " + string.Concat(Enumerable.Range(0, LoadingController.gameSize.columns).Select(c => c.ToString().PadRight(8))).TrimEnd());
		sb.Append("(colour R P B O Y G, . empty, # none; +effect and count; * bouncing (hint); @state; ice back - single, = double)");
		return sb.ToString();
	}
}
