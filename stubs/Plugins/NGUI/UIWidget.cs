// Stand-in for the NGUI UI package: only what the game's scripts call.
using UnityEngine;

// Nothing is drawn: a widget keeps the state that the game sets and the host shows.
public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;
	public int depth;

	// A property, as scripts set it by reflection.
	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UISlicedSprite : UISprite {}

public class UIFilledSprite : UISprite {}

public class UIPanel : MonoBehaviour {}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}
