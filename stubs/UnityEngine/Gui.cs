// Stand-in for the engine's immediate-mode GUI: draws are recorded (Driver.GuiLabels/GuiTextures/GuiButtons), buttons answer the left mouse (GUI y runs down).
using System;
using System.Linq;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
	}

	public class GUIStyle
	{
		public string name = "";
		public static implicit operator GUIStyle(string name) => new GUIStyle { name = name };
	}

	public class GUISkin : ScriptableObject { }

	public static class GUI
	{
		public static int depth;
		public static GUISkin skin;

		internal static void BeginFrame() { Driver.GuiLabels.Clear(); Driver.GuiTextures.Clear(); Driver.GuiButtons.Clear(); }
		static Vector2 Mouse => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		static string Shown(string text, GUIStyle style) => !string.IsNullOrEmpty(text) ? text : style?.name;

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill, bool alphaBlend = true, float imageAspect = 0) => Driver.GuiTextures.Add(image?.name + " @" + position);
		public static void Label(Rect position, string text, GUIStyle style = null) => Driver.GuiLabels.Add(text + " @" + position);

		// a click: the left button released inside the rect in this frame
		public static bool Button(Rect position, string text, GUIStyle style = null) => Press(position, Shown(text, style), Input.GetMouseButtonUp(0));
		// true in every frame the left button is held inside the rect
		public static bool RepeatButton(Rect position, string text, GUIStyle style = null) => Press(position, Shown(text, style), Input.GetMouseButton(0));
		static bool Press(Rect r, string shown, bool mouse)
		{
			Driver.GuiButtons.Add(shown + " @" + r);
			return mouse && r.Contains(Mouse);
		}
	}
}
