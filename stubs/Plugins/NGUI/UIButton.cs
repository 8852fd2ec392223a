// Stand-in for the NGUI UI package: only what the game's scripts call.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color disabledColor = Color.grey;

	// Tints the button's widget (its own or its first child's) with its current colour.
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		UIWidget w = GetComponentInChildren<UIWidget>();
		if (w != null) w.color = shouldBeEnabled ? defaultColor : disabledColor;
	}
}
