// The host's typed commands: one line in, what it did or what the screen shows out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Each command runs whole frames through Driver and answers with the scene and game time it
/// reached, plus the first line of every error Driver recorded while it ran.
/// </summary>
public static class Commands
{
	/// <summary>
	/// Help answers with this text unchanged; the words in its first column are the cases Execute
	/// matches, ignoring case.
	/// </summary>
	const string Help = @"help                  this list
step [N]              advance N frames (1/30 s each; default 1)
wait S                advance S seconds of game time
press X Y             left mouse button down at screen point X Y (pixels, 480x800, origin bottom-left)
drag X Y              held, moved to X Y
release X Y           up at X Y
presscell C R, dragcell C R, releasecell C R   the same on board cell column C, row R
swap C1 R1 C2 R2      press on one cell, drag to the other, release
key NAME              press a key: Escape, LeftArrow, RightArrow, Menu ...
click NAME            click the active button of that name (or a GUI-drawn one by its texture or style)
show                  the screen: scene, coins, active panels with labels and sprites, GUI, board
quit                  end";

	public static string Execute(string line)
	{
		// A null separator array splits on any run of whitespace and drops empty entries, so a
		// blank line gives no words and answers with an empty string.
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return "";
		// The error count before the command; only errors added after this point are appended to
		// the answer.
		int errors = Driver.Errors.Count;
		// Numbers parse with the invariant culture, so the decimal mark is '.'; frame counts and
		// cell arguments pass through float and are truncated to int, so "step 2.7" runs 2 frames.
		float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
		Vector3 Cell(int i) => GameScene.CellScreenPoint((int)F(i), (int)F(i + 1));
		string r;
		// Missing arguments, unparsable numbers, unknown key names and cells without a bun all
		// throw one of the caught types, and the command answers as bad arguments with no error
		// lines.
		try
		{
			switch (a[0].ToLowerInvariant())
			{
				case "help": return Help;
				case "step": Driver.Step(a.Length > 1 ? (int)F(1) : 1); r = Status(); break;
				// Seconds become whole frames, rounded up; the 0.001 keeps float noise from adding
				// a frame: with 1/30 s frames, "wait 1" gives ceil(30 - 0.001) = 30, not 31.
				case "wait": Driver.Step(Mathf.CeilToInt(F(1) / Driver.FrameTime - 0.001f)); r = Status(); break;
				case "press": case "drag": r = Mouse(new Vector3(F(1), F(2)), true); break;
				case "release": r = Mouse(new Vector3(F(1), F(2)), false); break;
				case "presscell": case "dragcell": r = Mouse(Cell(1), true); break;
				case "releasecell": r = Mouse(Cell(1), false); break;
				// Three frames: press on the first cell, move the held button to the second,
				// release there; only the release's answer is returned.
				case "swap": Mouse(Cell(1), true); Mouse(Cell(3), true); r = Mouse(Cell(3), false); break;
				// The key name matches a KeyCode ignoring case, and one frame runs so the game
				// sees the key.
				case "key": Driver.PressKey(Enum.Parse<KeyCode>(a[1], true)); Driver.Step(); r = "key " + a[1] + ", " + Status(); break;
				// The rest of the line, rejoined with single spaces, is the name, so names
				// containing spaces still match.
				case "click": r = Click(string.Join(" ", a.Skip(1))); break;
				case "show": r = Show(); break;
				case "quit": return "bye";
				default: return "unknown command '" + a[0] + "' (try help)";
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { return "bad arguments: " + line; }
		// Each new error is cut to its first line.
		foreach (string e in Driver.Errors.Skip(errors)) r += "\nerror: " + e.Split('\n')[0];
		return r;
	}

	static string Status() => "scene " + Driver.CurrentScene + ", t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s";

	/// <summary>
	/// The pointer and button state are set first, then one frame runs so the game reads them; the
	/// answer rounds the point to whole pixels.
	/// </summary>
	static string Mouse(Vector3 p, bool held)
	{
		Driver.SetMouse(p, held);
		Driver.Step();
		return "mouse " + (held ? "held" : "up") + " at " + p.x.ToString("0", CultureInfo.InvariantCulture) + " " + p.y.ToString("0", CultureInfo.InvariantCulture) + ", " + Status();
	}

	// what the UI sends a button on a click; a GUI-drawn button gets a press and a release on its centre
	static string Click(string name)
	{
		// GameObject.Find returns only active objects, so a hidden object of that name falls
		// through to the GUI buttons.
		GameObject go = GameObject.Find(name);
		if (go != null)
		{
			// With DontRequireReceiver, an object without an OnClick handler still answers as
			// clicked.
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Driver.Step();
			return "clicked " + name + ", " + Status();
		}
		foreach (var b in GuiButtons())
		{
			if (b.name != name && b.style != name) continue;
			// GUI rects measure y down from the top and the mouse measures it up from the bottom,
			// so y is flipped: a rect centred at y 100 on an 800-pixel screen is pressed at y 700.
			Vector3 p = new Vector3(b.rect.center.x, Screen.height - b.rect.center.y);
			Mouse(p, true);
			// One more frame while held, so the button is held for two frames before the release
			// frame.
			Driver.Step();
			return "clicked " + name + ": " + Mouse(p, false);
		}
		return "no active button named '" + name + "'";
	}

	// the GUI buttons drawn in the last frame: the texture drawn on the same rect (else the style), the style, the rect (GUI y runs down)
	static List<(string name, string style, Rect rect)> GuiButtons() => Driver.GuiButtons.Select(b =>
	{
		// Each entry ends in " @" and its rect; the last " @" splits the style from that suffix,
		// and the suffix is also the key for a texture drawn on the same rect.
		int k = b.LastIndexOf(" @");
		string at = b.Substring(k), style = b.Substring(0, k);
		string tex = Driver.GuiTextures.FirstOrDefault(t => t.EndsWith(at));
		// The first four numbers in the suffix become the rect's x, y, width and height, in that
		// order.
		float[] v = Regex.Matches(at, @"-?\d+(\.\d+)?").Select(m => float.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
		// A texture entry ending in the same suffix, with the suffix stripped, names the button;
		// without one, the style names it.
		return (tex == null ? style : tex.Substring(0, tex.Length - at.Length), style, new Rect(v[0], v[1], v[2], v[3]));
	}).ToList();

	public static string Show()
	{
		var sb = new StringBuilder();
		sb.AppendLine(Status() + ", coins " + new CoinDbo().CoinNum());
		// Only the game scene gets the board description and the walk limited to panel roots.
		bool game = Driver.CurrentScene == "EasyClixClassic";
		if (game) sb.AppendLine(GameScene.Describe());
		// in the game, the board stands for the HUD: only the dialogs are walked
		foreach (GameObject g in Driver.AllObjects.Where(g => g.transform.parent == null && (!game || g.GetComponent<UIPanel>() != null))) Walk(g, "", sb);
		var buttons = GuiButtons();
		foreach (var b in buttons)
			sb.AppendLine("GUI button " + b.name + (b.name != b.style ? " (" + b.style + ")" : "") + " at "
				+ b.rect.center.x.ToString("0", CultureInfo.InvariantCulture) + " " + (Screen.height - b.rect.center.y).ToString("0", CultureInfo.InvariantCulture));
		foreach (string l in Driver.GuiLabels) sb.AppendLine("GUI label " + l);
		if (Driver.GuiTextures.Count > 0)
			sb.AppendLine("GUI textures: " + string.Join(", ", Runs(Driver.GuiTextures.Select(t => t.Substring(0, t.LastIndexOf(" @"))))));
		// Equal consecutive lines anywhere in the output fold into one with a count, so twenty
		// identical locked-level lines show once.
		return string.Join("\n", Runs(sb.ToString().TrimEnd().Split('\n')));
	}

	// a run of equal items (the locked level buttons) as one, with its count
	static List<string> Runs(IEnumerable<string> items)
	{
		var r = new List<string>();
		string last = null;
		int n = 0;
		// A trailing null closes the last run and writes it out: a, a, b gives "a x2" and "b", and
		// empty input gives an empty list.
		foreach (string s in items.Append(null))
		{
			if (s == last) { n++; continue; }
			if (last != null) r.Add(last + (n > 1 ? " x" + n : ""));
			(last, n) = (s, 1);
		}
		return r;
	}

	// active objects with widgets: a panel as a header (when it shows anything), a button on one line with the widgets under it
	static void Walk(GameObject g, string ind, StringBuilder sb)
	{
		// An inactive object and everything under it are skipped.
		if (!g.activeSelf) return;
		if (g.GetComponent<ButtonMessage>() != null || g.GetComponent<UIButtonPlayAnimation>() != null || g.GetComponent<UICheckbox>() != null || g.GetComponent<UIButton>() != null)
		{
			// The line holds the widgets of the button and its active descendants, and the walk
			// stops here, so those descendants get no lines of their own.
			sb.AppendLine(ind + "button " + g.name + " " + string.Join(" ", g.GetComponentsInChildren<Transform>().Select(t => Widgets(t.gameObject)).Where(w => w != "")));
			return;
		}
		bool panel = g.GetComponent<UIPanel>() != null;
		var sub = new StringBuilder();
		string own = Widgets(g);
		// A panel's contents are indented two spaces deeper than its header.
		if (panel) ind += "  ";
		if (own != "") sub.AppendLine(ind + g.name + " " + own);
		foreach (Transform c in g.transform) Walk(c.gameObject, ind, sub);
		// The header is written only when something under the panel produced a line, and ahead of
		// those lines; Substring(2) restores the outer indentation.
		if (panel && sub.Length > 0) sb.AppendLine(ind.Substring(2) + "[" + g.name + "]");
		sb.Append(sub);
	}

	static string Widgets(GameObject g)
	{
		var parts = new List<string>();
		foreach (UIWidget w in g.GetComponents<UIWidget>())
			if (w.enabled) parts.Add(w is UILabel l ? "\"" + l.text.Replace("\n", " ") + "\"" : "<" + ((UISprite)w).spriteName + ">");
		UICheckbox c = g.GetComponent<UICheckbox>();
		// A checkbox adds its state as [x] or [ ].
		if (c != null) parts.Add(c.isChecked ? "[x]" : "[ ]");
		return string.Join(" ", parts);
	}
}
