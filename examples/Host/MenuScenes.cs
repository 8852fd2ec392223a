// The menu scenes of the game, built in code (what the engine would load from its scene files), and the helpers the scene builders share.
using System;
using System.Linq;
using System.Reflection;
using AnimationOrTween;
using UnityEngine;

// A click on this object sends functionName to target (with this object when the handler takes a GameObject).
public class ButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		// SendMessage also reaches disabled scripts, so a disabled ButtonMessage has to stop here
		// itself.
		if (!enabled) return;
		// Searches every script on the target, public or not, for a method of that name taking a
		// single GameObject; only when one exists is this object passed, otherwise the argument is
		// null.
		bool self = target.GetComponents<MonoBehaviour>().SelectMany(m => m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			.Any(m => m.Name == functionName && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(GameObject));
		// With DontRequireReceiver, a target without the method is not an error.
		target.SendMessage(functionName, self ? gameObject : null, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>
/// Every builder registered with Driver creates its scene's objects directly, using the helpers
/// below.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The parent is set before the components are added in the given order, so a component's Awake
	/// on an active object already sees its parent.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent = null, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

	public static void Wire(GameObject button, GameObject target, string method)
	{
		var b = Add<ButtonMessage>(button);
		b.target = target;
		b.functionName = method;
	}

	/// <summary>
	/// The clip holds no curves, only a length: playing it changes nothing and just takes that
	/// long.
	/// </summary>
	public static AnimationClip Clip(float length) => new AnimationClip { length = length };

	/// <summary>
	/// A blank texture that carries only a name, 64x64 unless a size is given.
	/// </summary>
	public static Texture2D Tex(string name, int width = 64, int height = 64) => new Texture2D(width, height) { name = name };

	// a button with a label (its text) or a sprite (its name), wired to method of target
	static GameObject Button(string name, GameObject parent, GameObject target, string method, string text = null)
	{
		// Unlike GameScene's Btn, this button carries a BoxCollider.
		GameObject b = Obj(name, parent, typeof(BoxCollider));
		if (text != null) Add<UILabel>(b).text = text;
		if (target != null) Wire(b, target, method);
		return b;
	}
	public static UILabel Label(string name, GameObject parent, string text = "") { UILabel l = Add<UILabel>(Obj(name, parent)); l.text = text; return l; }
	public static T Sprite<T>(string name, GameObject parent, string sprite) where T : UISprite { T s = Add<T>(Obj(name, parent)); s.spriteName = sprite; return s; }
	static UISprite Sprite(string name, GameObject parent, string sprite = "") => Sprite<UISprite>(name, parent, sprite);
	/// <summary>
	/// The optional show clip lasts half a second; active false builds the panel hidden.
	/// </summary>
	static GameObject Panel(string name, GameObject parent = null, string clip = null, bool active = true)
	{
		GameObject p = Obj(name, parent, typeof(UIPanel));
		if (clip != null) Add<Animation>(p).AddClip(Clip(0.5f), clip);
		p.SetActive(active);
		return p;
	}
	// a click plays clip of panel forward (enabling it first) or back (disabling it after), then calls back method of receiver
	public static UIButtonPlayAnimation Play(GameObject button, GameObject panel, string clip, bool forward, GameObject receiver = null, string method = null)
	{
		UIButtonPlayAnimation a = Add<UIButtonPlayAnimation>(button);
		// The panel needs an Animation, added along with its show clip; without one the target
		// stays null.
		a.target = panel.GetComponent<Animation>();
		a.clipName = clip;
		a.playDirection = forward ? Direction.Forward : Direction.Reverse;
		// EnableThenPlay lets a forward click open a panel that was built inactive.
		a.ifDisabledOnPlay = EnableCondition.EnableThenPlay;
		a.disableWhenFinished = forward ? DisableCondition.DoNotDisable : DisableCondition.DisableAfterReverse;
		a.eventReceiver = receiver;
		a.callWhenFinished = method;
		return a;
	}

	public static void Register()
	{
		// Loading needs no builder method: it is a single object with the LoadingController.
		Driver.AddScene("Loading", () => Obj("Loading", null, typeof(LoadingController)));
		Driver.AddScene("LevelMain", BuildLevelMain);
		Driver.AddScene("Levels", BuildLevels);
		Driver.AddScene("LevelSelect", BuildLevelSelect);
		// The game scene registers itself under its own name.
		GameScene.Register();
	}

	static void BuildLevelMain()
	{
		Obj("Camera-NGUI3D", null, typeof(Camera));
		Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		Obj("PreLoadSetting", null, typeof(PreLoadSetting));
		GameObject menu = Obj("MainMenu");
		// Inactive until the end of the method, so MainMenuController's Awake sees the groups and
		// panels assigned below.
		menu.SetActive(false);
		Add<AudioSource>(menu);
		MainMenuController mm = Add<MainMenuController>(menu);

		GameObject main = mm.mainButtonGroup = Obj("Group-MainButtons");
		Button("ButtonPlay", main, menu, "MsgGotoPlayClassic", "Classic");
		Button("ButtonTimeAttack", main, menu, "MsgGotoPlayTimeAttack", "Time attack");
		Button("ButtonNightmare", main, menu, "MsgGotoPlayNightmare", "Nightmare");

		GameObject mini = mm.miniButtonGropu = Obj("Group-MiniButtons");
		GameObject board = Panel("Panel-Leaderboard", null, "ShowDialogs", false);
		// Opens the leaderboard panel, which is built hidden, and also sends MsgGotoLeaderboard to
		// the menu.
		Play(Button("ButtonLeaderboard", mini, menu, "MsgGotoLeaderboard", "Leaderboard"), board, "ShowDialogs", true);
		Button("ButtonExit", mini, menu, "ShowExitGamePanel", "Exit");
		Button("ButtonRate", mini, menu, "OnOpenRate", "Rate");
		Button("ButtonShare", mini, menu, "OnOpenGPlus", "Share");
		Button("ButtonRank", mini, menu, "OnOpenGPlusRank", "Rank");
		Button("ButtonFeedback", mini, menu, "MsgGotoFeedback", "Feedback");
		Button("ButtonMoreGames", mini, menu, "MsgGotoMoreGame", "More games");
		foreach (var (name, method) in new[] { ("Checkbox-Sound", "OnMuteActivate"), ("Checkbox-Music", "OnMuteActivate2") })
		{
			// Substring(9) drops the "Checkbox-" prefix, so Checkbox-Sound is labelled Sound; the
			// checkbox reports changes through its own receiver and function name, since it has no
			// ButtonMessage.
			UICheckbox c = Add<UICheckbox>(Button(name, mini, null, null, name.Substring(9)));
			c.eventReceiver = menu;
			c.functionName = method;
		}

		GameObject exit = mm.yesOrNoExitPanel = Panel("Panel-Exit", null, null, false);
		Label("Label-Exit", exit, "Exit the game?");
		Button("Button-Exit-Yes", exit, menu, "ExitGamePanelMsgGotoYes", "Yes");
		Button("Button-Exit-No", exit, menu, "ExitGamePanelMsgGotoNo", "No");
		Button("Button-Exit-CloseX", exit, menu, "ExitGamePanelMsgCloseX", "X");

		GameObject daily = Panel("Panel-CoinDailyTip", null, "ShowDialogs");
		Label("Label-Daily", daily, "Daily reward");
		DialogDailyRewardScript dr = Add<DialogDailyRewardScript>(daily);
		// Four daily check marks start hidden; the fifth day shows a box instead.
		dr.sures = Enumerable.Range(1, 4).Select(i => Sprite("Sprite-Day" + i + "-Sure", daily, "sure")).ToArray();
		foreach (UISprite s in dr.sures) s.gameObject.SetActive(false);
		dr.box = Sprite("Sprite-Day5-Box", daily, "day5_bg");
		// OK only plays the daily dialog back and disables it.
		Play(Button("Button-DailyOK", daily, null, null, "OK"), daily, "ShowDialogs", false);

		Label("Label-SubTitle", board);
		foreach (string mode in new[] { "Classic", "TimeAttack", "Nightmare" })
			Add<UIButton>(Button("Button-Leaderboard-" + mode, board, board, "ButtonClickBy" + mode, mode));
		Play(Button("Button-Leaderboard-CloseX", board, menu, "LeaderboardPanelMsgCloseX", "X"), board, "ShowDialogs", false);
		PanelLeaderboardController lb = Add<PanelLeaderboardController>(board);
		lb.recordListRoot = Obj("Grid-Records", board);
		// The record row template: four labels and its controller.
		lb.prefabByItem = Driver.Prefab("Record-Item");
		foreach (string l in new[] { "No", "Name", "ScoreLevel", "Date" }) Label("Label-Item-" + l, lb.prefabByItem);
		Add<RecordItemController>(lb.prefabByItem);

		// Activation here runs MainMenuController's Awake with every field set.
		menu.SetActive(true);
	}

	static void BuildLevels()
	{
		Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		// Panel-Levels holds the level buttons and stays active.
		GameObject root = Panel("Panel-Levels");
		// The shop is built active and hidden only at the end of this method; a level button's
		// forward Play enables it again before playing.
		GameObject shop = Panel("panel_shop", null, "ShowDialogs");
		GameObject dialog = Obj("DialogShop");
		Levels lv = Add<Levels>(Obj("Levels", null, typeof(AudioSource)));
		lv.buttonArray = new UIButton[20];
		for (int i = 0; i < 20; i++)
		{
			// Each of the 20 level buttons sends MsgGotoShop to the shop controller and also opens
			// the shop.
			GameObject b = Button("level_btn_" + (i + 1), root, dialog, "MsgGotoShop");
			lv.buttonArray[i] = Add<UIButton>(b);
			Add<UISlicedSprite>(Obj("image_level_bg", b));
			foreach (string s in new[] { "left", "center", "right" }) Sprite("image_star_" + s, b);
			Sprite("ring 26", b, "ring");
			Label("Label", b);
			Play(b, shop, "ShowDialogs", true);
		}
		for (int i = 1; i <= 4; i++) Sprite("level_page" + i, root);
		Label("label_star_current", root);
		Label("label_star_total", root);
		lv.TotalCoin = Label("label_coin_number", root);
		Button("Button-Back", root, lv.gameObject, "MsgGotoMain", "Back");

		// the buy-coins dialog: opened by "+", closed by X or a purchase (payment is asked of the phone)
		GameObject buy = Panel("Dialog-BuyCoins", Panel("panel_buycoins"), "ShowDialogs", false);
		buy.GetComponent<Animation>().AddClip(Clip(0.5f), "ShowDialogBuycoins");
		Play(Button("Button-AddCoins", root, null, null, "+"), buy, "ShowDialogs", true, buy, "OnBuyCoinShowed");
		BuyCoinDialog bc = Add<BuyCoinDialog>(buy);
		// Buy buttons 1 to 3 are labelled 100, 500 and 1000; each calls BuyCoins1 to BuyCoins3 on
		// the dialog and plays it closed.
		for (int i = 1; i <= 3; i++) Play(Button("Button-BuyCoins" + i, buy, buy, "BuyCoins" + i, "Buy " + new[] { 100, 500, 1000 }[i - 1]), buy, "ShowDialogs", false);
		Play(Button("Button-BuyCoinClose", buy, null, null, "X"), buy, "ShowDialogs", false, buy, "BuyCoinClose2");

		DialogShop ds = Add<DialogShop>(dialog);
		// The shop starts with level 1 as its clicked level.
		ds.clickedLevel = 1;
		// One shop panel serves as the bomb-buying panel for both the shop and the buy-coins
		// dialog.
		ds.panelBuyBomb = bc.panelBuyBomb = shop;
		bc.panelBuyCoin = buy;
		ds._shopdark = Add<UIFilledSprite>(Obj("shop_dark", shop));
		// Two labels serve three components under crossed names: label_shop_coin is DialogShop's
		// TotalCoin and the TotalCoinBar of the other two, while label_coin_number is DialogShop's
		// TotalCoinBar and the TotalCoin of the other two.
		ds.TotalCoin = bc.TotalCoinBar = lv.TotalCoinBar = Label("label_shop_coin", shop);
		ds.TotalCoinBar = bc.TotalCoin = lv.TotalCoin;
		UISlicedSprite[] locks = new UISlicedSprite[3];
		GameObject[] picks = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Items 1 to 3 are +3 moves, bomb and cross; each sends SelectItem1 to SelectItem3 and
			// has its own lock sprite and selection marker.
			GameObject item = Button("Button-Item" + (i + 1), shop, dialog, "SelectItem" + (i + 1), new[] { "+3 moves", "bomb", "cross" }[i]);
			locks[i] = Add<UISlicedSprite>(Obj("LockItem" + (i + 1), item));
			locks[i].spriteName = "bun_lock";
			picks[i] = Sprite("buyBombItem" + (i + 1), item, "item_selected").gameObject;
		}
		(ds.LockItem1, ds.LockItem2, ds.LockItem3) = (locks[0], locks[1], locks[2]);
		(ds.buyBombItem1, ds.buyBombItem2, ds.buyBombItem3) = (picks[0], picks[1], picks[2]);
		Button("Button-Play", shop, dialog, "MsgGotoPlayGame", "Play");
		Play(Button("Button-ShopClose", shop, null, null, "X"), shop, "ShowDialogs", false);
		// Hidden only now that the shop and its controller are fully built.
		shop.SetActive(false);
	}

	static void BuildLevelSelect()
	{
		GameObject go = Obj("LevelManager", null, typeof(AudioSource));
		// Inactive while its textures and skins are assigned, so LevelManager's Awake runs after
		// they are set.
		go.SetActive(false);
		LevelManager lm = Add<LevelManager>(go);
		// Every public Texture2D field gets a blank 64x64 texture named after the field; the three
		// backgrounds below then replace theirs with sized ones.
		foreach (FieldInfo f in typeof(LevelManager).GetFields())
			if (f.FieldType == typeof(Texture2D)) f.SetValue(lm, Tex(f.Name));
		lm.shopBabkground = Tex("shopBabkground", 400, 533);
		lm.shopBackground = Tex("shopBackground", 600, 700);
		lm.BuyCoinsBackGround = Tex("BuyCoinsBackGround", 600, 700);
		// Makes n textures named with an index suffix: levelIcons gives levelIcons0 to
		// levelIcons10 for 11.
		Texture2D[] Texs(string name, int n) => Enumerable.Range(0, n).Select(i => Tex(name + i)).ToArray();
		lm.backgrounds = Texs("backgrounds", 1);
		lm.levelIcons = Texs("levelIcons", 11);
		lm.buyIcons = Texs("buyIcons", 10);
		lm.starIcons = Texs("starIcons", 2);
		lm.bombIcons = Texs("bombIcons", 3);
		lm.sublevelIcons = Texs("sublevelIcons", 2);
		lm.pageIcons = Texs("pageIcons", 2);
		lm.skin = ScriptableObject.CreateInstance<GUISkin>();
		lm.skin480 = ScriptableObject.CreateInstance<GUISkin>();
		lm.audioClipButton = new AudioClip { name = "button", length = 0.2f };
		// Activation here runs LevelManager's Awake with every field assigned.
		go.SetActive(true);
	}
}
