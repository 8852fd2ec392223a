// Stand-in for the engine's immediate-mode GUI: draws are recorded (Driver.GuiLabels/GuiTextures/GuiButtons), buttons answer the left mouse (GUI y runs down).
using System;
using System.Linq;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
	}

	public class GUIStyleState { public Texture2D background; public Color textColor = Color.black; }

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), hover = new GUIStyleState();
		public int fontSize;
		public bool wordWrap;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { name = other.name; normal = other.normal; active = other.active; hover = other.hover; fontSize = other.fontSize; wordWrap = other.wordWrap; }
		public static GUIStyle none => new GUIStyle();
		public static implicit operator GUIStyle(string name) => GUI.skin?.FindStyle(name) ?? new GUIStyle { name = name };
	}

	public class GUIContent
	{
		public string text = "", tooltip = "";
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle box = new GUIStyle { name = "box" }, label = new GUIStyle { name = "label" }, button = new GUIStyle { name = "button" };
		public GUIStyle[] customStyles = new GUIStyle[0];
		public GUIStyle FindStyle(string name) => new[] { box, label, button }.Concat(customStyles).FirstOrDefault(s => s != null && s.name == name);
		public GUIStyle GetStyle(string name) => FindStyle(name) ?? new GUIStyle { name = name };
	}

	public static class GUI
	{
		public static int depth;
		public static GUISkin skin;
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static bool enabled = true;

		internal static void BeginFrame() { Driver.GuiLabels.Clear(); Driver.GuiTextures.Clear(); Driver.GuiButtons.Clear(); }
		static Vector2 Mouse => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		static string Shown(string text, Texture image, GUIStyle style) => !string.IsNullOrEmpty(text) ? text : image != null ? image.name : style?.name;

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill, bool alphaBlend = true, float imageAspect = 0) => Driver.GuiTextures.Add(image?.name + " @" + position);
		public static void Label(Rect position, string text, GUIStyle style = null) => Driver.GuiLabels.Add(text + " @" + position);
		public static void Label(Rect position, Texture image, GUIStyle style = null) => DrawTexture(position, image);
		public static void Label(Rect position, GUIContent content, GUIStyle style = null) => Label(position, content.text, style);
		public static void Box(Rect position, string text, GUIStyle style = null) => Label(position, text, style);

		// a click: the left button released inside the rect in this frame
		public static bool Button(Rect position, string text, GUIStyle style = null) => Press(position, Shown(text, null, style), Input.GetMouseButtonUp(0));
		public static bool Button(Rect position, Texture image, GUIStyle style = null) => Press(position, Shown(null, image, style), Input.GetMouseButtonUp(0));
		public static bool Button(Rect position, GUIContent content, GUIStyle style = null) => Press(position, Shown(content.text, content.image, style), Input.GetMouseButtonUp(0));
		// true in every frame the left button is held inside the rect
		public static bool RepeatButton(Rect position, string text, GUIStyle style = null) => Press(position, Shown(text, null, style), Input.GetMouseButton(0));
		public static bool RepeatButton(Rect position, Texture image, GUIStyle style = null) => Press(position, Shown(null, image, style), Input.GetMouseButton(0));
		static bool Press(Rect r, string shown, bool mouse)
		{
			Driver.GuiButtons.Add(shown + " @" + r);
			return enabled && mouse && r.Contains(Mouse);
		}
	}
}
