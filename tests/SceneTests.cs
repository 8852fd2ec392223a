/*
 * Tests run the scenes end to end, the way the host does. Boot loads the Loading scene and lets it
 * move on; the tests then type commands (click, key, wait, swap, press and drag) and step frames.
 * They read results back from scene objects, the coin and level stores, PlayerPrefs, and the
 * Android calls and GUI textures the driver records. Most tests end with NoErrors, so any error
 * logged along the way fails them. Boot clears the one error a first run logs, and after it the
 * coin count stands at 305.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// The scenes' jobs, played in the host's scenes the way the host plays them: its typed commands, frames stepped.
public class SceneTests : TestEnv
{
	static void Run(params string[] lines) { foreach (string l in lines) Commands.Execute(l); }
	/// <summary>
	/// A new CoinDbo on each read, so it sees whatever the scenes last stored.
	/// </summary>
	static int Coins => new CoinDbo().CoinNum();
	static GameObject Find(string name) => GameObject.Find(name);
	static string Text(string name) => Find(name).GetComponent<UILabel>().text;
	/// <summary>
	/// With an object given, the name is looked up among that object's children instead of across
	/// the scene.
	/// </summary>
	static string Sprite(string name, GameObject under = null) => (under == null ? Find(name) : under.transform.Find(name).gameObject).GetComponent<UISprite>().spriteName;
	static Target Goal => LoadingController.gameTarget;
	static ulong Score => LoadingController.gameStatus.totalScore;

	// as the host starts: the Loading scene, which goes on to the main menu
	static void Boot()
	{
		Driver.LoadScene("Loading");
		Driver.Step();
		// Cleared between the two steps, so an error logged on the second step still fails the
		// test.
		Driver.Errors.Clear();	// the level file, not there on a first run, is logged missing
		Driver.Step();
	}

	void NoErrors() => Assert.True(Driver.Errors.Count == 0, string.Join("\n", Driver.Errors));

	[Fact]
	public void LoadingSavesTheLevelFileEncryptedAndOpensTheMainMenu()
	{
		// Set before Boot, so Loading writes these values into the level file.
		LoadingController.gameStatus = new GameStatus { currentLevel = 3, totalScore = 700, stars = 2 };
		Boot();
		Assert.Equal("LevelMain", Driver.CurrentScene);
		byte[] file = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, Const.FILE_LEVEL_DATA));
		// The saved bytes must not hold the plain text "dataItem".
		Assert.DoesNotContain("dataItem", Encoding.UTF8.GetString(file));
		// Read back through LevelsData, item 83 must hold the status set above.
		LevelsData.dataItem item = new LevelsData(Const.FILE_LEVEL_DATA).GetDataItem(83);
		Assert.Equal((1, 3, 700UL, 2), (item.model, item.level, item.score, item.star));
		NoErrors();
	}

	[Fact]
	public void MainMenuGivesTheFirstRunBonusOnceSavesMuteAndExits()
	{
		Boot();
		Assert.Equal(200 + 100 + 5, Coins);	// start, first run, first day of the daily reward
		Assert.False(Find("Checkbox-Sound").GetComponent<UICheckbox>().isChecked);
		// The wait lets the clicks take effect before PlayerPrefs is read.
		Run("click Checkbox-Sound", "click Checkbox-Music", "wait 0.6");
		Assert.Equal((0, 1), (PlayerPrefs.GetInt("isMutedBg"), PlayerPrefs.GetInt("isMuted")));
		Driver.LoadScene("LevelMain");
		Driver.Step(2);
		// Reloading the menu gives no second bonus.
		Assert.Equal(305, Coins);
		// The saved mute state is restored on reload.
		Assert.True(Find("Checkbox-Sound").GetComponent<UICheckbox>().isChecked && Find("Checkbox-Music").GetComponent<UICheckbox>().isChecked);
		Run("key Escape");
		Assert.Contains("currentActivity.showExitAD(\"\")", Driver.AndroidCalls);
		Run("click ButtonExit");
		// The exit dialog hides ButtonPlay.
		Assert.Null(Find("ButtonPlay"));
		Run("click Button-Exit-Yes");
		Assert.True(Driver.QuitRequested);
		NoErrors();
	}

	[Fact]
	public void LevelSelectPagesShowsStarsAndThePreGameShopChargesRefundsAndPlays()
	{
		LevelsStore db = new LevelsStore();
		// Stars 3 + 1 + 2 make the 6 shown on the label.
		db.SaveLevelData(0, 500, 3);
		db.SaveLevelData(1, 300, 1);
		db.SaveLevelData(20, 300, 2);
		Boot();
		Run("click ButtonPlay", "wait 1");
		Assert.Equal("Levels", Driver.CurrentScene);
		Assert.Equal(("6", "level_page_yes"), (Text("label_star_current"), Sprite("level_page2")));	// the page of the next level, 22
		Assert.NotNull(Find("level_btn_22"));
		Run("key LeftArrow");
		Assert.Equal("level_page_yes", Sprite("level_page1"));
		GameObject one = Find("level_btn_1"), two = Find("level_btn_2");
		// Button 1 shows three lit stars; button 2 shows one lit star and two grey ones.
		Assert.Equal(new[] { "star1", "star2", "star3", "star1", "star2_grey", "star3_grey" },
			new[] { one, two }.SelectMany(b => new[] { "left", "center", "right" }.Select(s => Sprite("image_star_" + s, b))));
		// Picking the booster costs 100 coins (305 to 205); a second click refunds it and hides
		// buyBombItem1.
		Run("click level_btn_2", "wait 0.6", "click Button-Item1");
		Assert.Equal(205, Coins);
		Run("click Button-Item1");
		Assert.Equal(305, Coins);
		Assert.Null(Find("buyBombItem1"));
		Run("click Button-Item1", "click Button-ShopClose", "wait 0.6", "click level_btn_2", "wait 0.6");
		Assert.Equal(205, Coins);	// reopened: the booster picked is not bought again
		Run("click Button-Play", "wait 2");
		Assert.Equal(("EasyClixClassic", 1, 205), (Driver.CurrentScene, LoadingController.gameStatus.currentLevel, Coins));
		// Level index 1 has 22 moves; the booster adds 2, and its temporary count is spent on
		// entry.
		Assert.Equal((22, 24), (Goal.Total, Goal.Rest));	// the booster's moves
		Assert.Equal(0, new CoinDbo().GetToolNumByName(CoinDbo.KEY_TEMP_TOOL_STEP));
		NoErrors();
	}

	[Fact]
	public void SubLevelSelectPagesOpensItsShopAndBuyCoinsBoxAndStartsALevel()
	{
		// The driver records each drawn texture as its name followed by " @", so the prefix test
		// matches by name.
		static bool Drawn(string texture) => Driver.GuiTextures.Any(t => t.StartsWith(texture + " @"));
		static void Gui(string button) => Run("click " + button, "step 2");	// the click lands a frame after the release
		Boot();
		Run("click ButtonTimeAttack", "wait 1");
		Assert.Equal("LevelSelect", Driver.CurrentScene);
		Run("key RightArrow", "wait 3");
		Gui("sublevelIcons0");
		Assert.True(Drawn("shopSure") && !Drawn("BuyCoinsBackGround"));
		Gui("integralButton");
		Assert.True(Drawn("BuyCoinsBackGround") && !Drawn("shopSure"));
		// The coin pack only calls out to Android for payment; the panel closes and no coins are
		// added.
		Gui("BuyCoinsBuyButton1");
		Assert.Contains("currentActivity.payMode1(\"\")", Driver.AndroidCalls);
		Assert.False(Drawn("BuyCoinsBackGround"));
		Assert.Equal(305, Coins);	// unpaid
		Gui("sublevelIcons0");
		Gui("shopSure");
		Run("wait 1");
		// The first sub-level starts level 20 with paramInt 1.
		Assert.Equal(("EasyClixClassic", 20, 1), (Driver.CurrentScene, LoadingController.gameStatus.currentLevel, LoadingController.paramInt));
		NoErrors();
	}

	[Fact]
	public void ToolDraggedOntoTheBoardClearsItsAreaAndTheFullRocketMeterFires()
	{
		Play(8);	// the bomb unlocks here, one given
		CoinDbo dbo = new CoinDbo();
		Assert.Equal(1, dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BOMB));
		// The 3x3 block around the drop cell (3,4).
		var area = (from x in Enumerable.Range(2, 3) from y in Enumerable.Range(3, 3) select BunTableController.Instance.GetGridCellByXY(x, y)).ToList();
		var hit = new System.Collections.Generic.HashSet<GridCell>();
		Run("press 60 50", "dragcell 3 4", "releasecell 3 4");	// from the bottom bar onto a bun
		Assert.Equal(0, dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BOMB));
		// Hits are gathered across frames, because cells may come back before all nine are seen at
		// once.
		Until(() => { hit.UnionWith(area.Where(c => c.Bun.Status != BunState.Yes)); return hit.Count == 9; }, "the 3x3 around the drop is hit");
		Settle();
		Assert.Equal(25, Goal.Rest);	// no move used

		ulong before = Score;
		LoadingController.gameStatus.totalScore += 700;	// what fills the meter
		Run("wait 0.5");
		// The flare shows once the meter fills.
		Assert.NotNull(Find("RocketFlare"));
		// A press and release at the flare's screen point fires the rockets and removes the flare.
		Run("press 430 760", "release 430 760");
		Assert.Null(Find("RocketFlare"));
		Until(() => Score > before + 700, "the rockets hit buns");

		GameObject panel = Find("ShopItem1").GetComponent<GuiDrag>().freeCoinDialog;	// hidden, as GuiDrag leaves it
		// Built by hand, with its label and panel wired in, so OnFreeCoinShow has a dialog to
		// open.
		FreeCoinDialogLogic free = new GameObject("FreeCoin", typeof(UILabel), typeof(FreeCoinDialogLogic)).GetComponent<FreeCoinDialogLogic>();
		(free.remianCoin, free.freeCoinDialog) = (free.GetComponent<UILabel>(), panel);
		free.OnFreeCoinShow();
		Assert.True(panel.activeSelf);
		NoErrors();
	}

	[Fact]
	public void StageClearSavesStarsAndCoinsAndGoesOnOutOfMovesBuysThreeOrEnds()
	{
		Play(1);	// goal: 450 points in 20 moves
		// The pattern, with column 3's rows 0 and 1 and the cell (4,2) set to colour 0.
		foreach (GridCell c in from x in Enumerable.Range(0, 8) from y in Enumerable.Range(0, 9) select BunTableController.Instance.GetGridCellByXY(x, y))
			c.Bun.Type = new TypeSet(BunEffect.Bun, Const.TypeArray[c.x == 3 && c.y < 2 || c.x == 4 && c.y == 2 ? 0 : (c.x + 2 * c.y) % 5], BunAction.Move);
		TargetValue goal = (TargetValue)Goal.List[0];
		// 20 points short of 450; the swap's 30 points reach the goal.
		goal.Rest = 430;
		Goal.List[0] = goal;
		Run("swap 4 2 3 2");	// a line of three: 30 points, one move
		Until(() => Find("Panel-StageClear") != null, "stage clear");
		// One move is used of 20, and the level is cleared with three stars.
		Assert.Equal((19, 3), (Goal.Rest, LoadingController.gameStatus.stars));
		Assert.Equal(new[] { "tips_star_yes_left", "tips_star_yes_center", "tips_star_yes_right" }, new[] { "Left", "Center", "Right" }.Select(s => Sprite("Grade-" + s)));
		Assert.Equal(210, Coins);
		Run("wait 1.5", "click Button-StageClear_Next", "wait 2");
		LevelsStore db = new LevelsStore();
		// Level 0 is stored with three stars, and the highest level reached is 0.
		Assert.Equal((3, 0), (db.GetLevelStar(0), db.GetMaxLevel()));
		Assert.True(db.GetLevelScore(0) >= 30);
		// Level index 1 is shown as "2".
		Assert.Equal((1, "2"), (LoadingController.gameStatus.currentLevel, Text("Label_Level")));
		Until(() => LoadingController.isTargetBarShow, "level 2 starts");
		Settle();

		// With the moves at 0, the buy-moves tip comes up.
		LoadingController.gameTarget.Rest = 0;
		Until(() => Find("Panel-StepTip") != null, "the buy-moves tip");
		Run("click Button-StepTip_Buy");
		// Buying gives three moves and costs coins, and play resumes.
		Assert.Equal((3, 110, PlayStatus.Play), (Goal.Rest, Coins, LoadingController.gameStatus.playStatus));
		LoadingController.gameTarget.Rest = 0;	// out of moves again: offered again, shown forward
		Until(() => LoadingController.gameStatus.playStatus == PlayStatus.Buying, "the buy-moves tip again");
		Run("wait 0.6");
		Assert.True(GameScene.Shown(Find("Panel-StepTip")));
		// Closing the tip the second time ends the game.
		Run("click Button-StepTip_Close");
		Until(() => Find("Panel-GameOver") != null, "game over");
		Assert.Equal(112, Coins);
		NoErrors();
	}

	[Fact]
	public void TimeLevelClockCountsDownAndStartsAgainOnTheNextLevel()
	{
		Play(12);
		int rest = Goal.Rest;
		Run("wait 3");
		Assert.Equal((TargetSet.Time, 90), (Goal.Set, Goal.Total));
		// A 3 s wait takes 2 to 4 off the clock.
		Assert.InRange(rest - Goal.Rest, 2, 4);
		LoadingController.gameStatus.currentLevel = 16;	// stage clear's Next from here goes to level 18, also on time
		LoadingController.gameStatus.playStatus = PlayStatus.Next;
		GameLevelController.Instance.EnterGameNextLevel();
		Driver.Step();
		// Index 17 is a timed level of 80; Rest starts at its total again.
		Assert.Equal((17, 80, 80), (LoadingController.gameStatus.currentLevel, Goal.Rest, Goal.Total));
		NoErrors();
	}

	[Fact]
	public void BlinkEffectsCycleTheirColourAndLabelsShowFpsAndClock()
	{
		GameObject g = new GameObject("Effects");
		UISprite sprite = g.AddComponent<UISprite>();
		EffectByBinkMyColor blink = g.AddComponent<EffectByBinkMyColor>();
		(blink.blinkWithLoad, blink.colorStepValue, blink.gameObjectClassName) = (true, 0.5f, "UISprite");
		Light light = g.AddComponent<Light>();
		g.AddComponent<LightAnimationEffectController>();
		UILabel fps = new GameObject("Fps", typeof(UILabel), typeof(FpsNGUI)).GetComponent<UILabel>();
		UILabel clock = new GameObject("Clock", typeof(UILabel), typeof(NowTimeUILabel)).GetComponent<UILabel>();
		Driver.Step(2);	// the blink is attached on the first frame, steps from the second
		// The sprite and the light both take the blink's colour steps.
		Assert.Equal((new Color(1, 0, 0.5f), new Color(1, 0, 0.9f)), (sprite.color, light.color));
		Driver.Step(5);	// blue up, then red down, then green up
		Assert.Equal((new Color(0, 0, 1), new Color(0, 0.45f, 1)), (sprite.color, light.color));
		Assert.True(SyvolinEffectByBlinkColor.SyvolinEffectIsColorBlinkedWithObject(g));
		// Stopping removes the blink component and sets the sprite back to white.
		blink.StopBlinkMe();
		Assert.Null(g.GetComponent<SyvolinEffectByBlinkColor>());
		Assert.Equal(Color.white, sprite.color);
		Driver.Step(15);
		Assert.Equal("30.00", fps.text);
		// The clock reads hours, minutes and seconds, two digits each.
		Assert.Matches(@"^\d\d:\d\d:\d\d$", clock.text);
		NoErrors();
	}

	[Fact]
	public void AutoDestroyPetFlightAndBunIconRunTheirCourse()
	{
		GameObject timed = new GameObject("Timed", typeof(AutoDelayDestroy));
		GameObject bubble = new GameObject("Bubble", typeof(BubbleAutoDestroyScript));
		GameObject drop = new GameObject("Drop");
		drop.transform.parent = bubble.transform;
		drop.SetActive(false);
		// Started by name; the bubble shrinks and shows its hidden child.
		bubble.GetComponent<BubbleAutoDestroyScript>().StartCoroutine("startBubble");
		PetFlyingLogic pet = new GameObject("Pet", typeof(PetFlyingLogic)).GetComponent<PetFlyingLogic>();
		// The pet flies to the first point; the second is passed in too.
		pet.MoveToPosition(new Vector3(100, 0, 0), new Vector3(50, 50, 0));
		Driver.Step(15);
		Assert.True(drop.activeSelf && bubble.transform.localScale.x < 0.01f);
		Assert.NotEqual(Quaternion.identity, pet.transform.rotation);	// spins on its way
		Assert.True(timed != null);
		Driver.Step(20);
		Assert.True(timed == null, "gone after a second");
		Assert.Equal((new Vector3(100, 0, 0), Quaternion.identity), (pet.transform.position, pet.transform.localRotation));	// spin undone
		// Destroying the last child lets the bubble destroy itself.
		UnityEngine.Object.Destroy(drop);
		Driver.Step(25);
		Assert.True(bubble == null && pet == null, "the bubble goes with its last child, the pet after its punch");

		GameObject icon = new GameObject("Icon");
		foreach (string n in new[] { "SpriteFace", "SpriteExp" }) new GameObject(n, typeof(UISprite)).transform.parent = icon.transform;
		new GameObject("LabelNumber", typeof(UILabel)).transform.parent = icon.transform;
		UISlicedSprite outline = new GameObject("SlicedSpritePanel", typeof(UISlicedSprite)).GetComponent<UISlicedSprite>();
		outline.transform.parent = icon.transform;
		BunIconController bic = icon.AddComponent<BunIconController>();
		// Type 2 gives the face "bun-C" and the expression "expression-L-0".
		bic.SetBunType(2);
		Assert.Equal(("bun-C", "expression-L-0"), (Sprite("SpriteFace"), Sprite("SpriteExp")));
		Driver.Step();	// started
		// A count of 1 turns the blink on and shows the number.
		bic.NumberCount = 1;
		Assert.True(bic.IsBlink);
		Assert.Equal("1", Text("LabelNumber"));
		Driver.Step(2);
		Assert.True(outline.color.g < 1, "the outline blinks");
		// A count of 0 stops the blink and sets the outline back to white.
		bic.NumberCount = 0;
		Assert.False(bic.IsBlink);
		Assert.Equal(Color.white, outline.color);
		NoErrors();
	}
}
