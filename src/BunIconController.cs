/*
 * Controls one tile icon: its face sprite, optional expression sprite, count label and a blinking
 * frame. SetBunType picks sprites according to imageType. NumberCount updates the label and starts
 * or stops the blink on transitions to 1 or 0. The blink is an iTween value loop that recolours
 * the SlicedSpritePanel child.
 */
using UnityEngine;

public class BunIconController : MonoBehaviour
{
	public int numberCount;
	public int bunType;
	public int imageType;	// 0:expression animals picture, 1: shape color picture
	private int expressionType;

	/// <summary>
	/// Child widgets are found by name on first use and then cached.
	/// </summary>
	protected UISprite				spriteFace;
	protected UISprite				spriteExpr;
	protected UILabel 				labelNumber;

	private Color baseColorFrame;
	
	private bool					isBlinked;
	
	void Awake ()
	{
	}

	// Use this for initialization
	void Start ()
	{
		isBlinked = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public int NumberCount
	{
		get
		{
			return numberCount;
		}
		set
		{
			// First, Set UILabel
			if ( null == labelNumber )
			{
				GameObject goLabel = gameObject.transform.Find( "LabelNumber" ).gameObject;
				if ( null != goLabel )
				{
					labelNumber = goLabel.GetComponent<UILabel>();
				}
			}
			
			// Second, Set Slicesprite (outline blink)
			if ( numberCount != 0 && value == 0 )
			{
				StopBlinkFrame();
			}
			else if ( numberCount != 1 && value == 1 )
			{
				StartBlinkFrame();				
			}
			else
			{
			}
			
			numberCount = value;
			if ( null != labelNumber )
			{
				labelNumber.text = string.Empty + numberCount;
			}
		}
	}

	// Is Blinked ?
	public bool IsBlink
	{
		get
		{
			return isBlinked;
		}
	}
	
	public void StopBlinkFrame()
	{
		if ( false == isBlinked )
		{
			return;
		}
		
		// iTween.Stop halts every iTween on this object, not only the blink, before the saved
		// frame colour is put back.
		iTween.Stop( gameObject );
		gameObject.transform.Find( "SlicedSpritePanel" ).GetComponent<UISlicedSprite>().color = baseColorFrame;
		
		isBlinked = false;
	}
	
	public void StartBlinkFrame()
	{
		if ( true == isBlinked ) 
		{
			return;
		}
		
		// The current frame colour is saved before blinking so StopBlinkFrame can restore it.
		baseColorFrame = gameObject.transform.Find( "SlicedSpritePanel" ).GetComponent<UISlicedSprite>().color;
		
		Color fromColor = new Color( 1.0f, 0.0f, 1.0f, 1.0f );
		Color toColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		
		// Ping-pongs linearly between magenta and white every 0.165 s; iTween reports each step by
		// calling SetSpriteColor by name, so that method must keep its name and its Color
		// parameter.
		iTween.ValueTo( gameObject , iTween.Hash ( "Time", 0.165f ,
			"From", fromColor,
			"To", toColor,
			"LoopType", iTween.LoopType.pingPong, 
			"EaseType", iTween.EaseType.linear, 
			"onUpdate", "SetSpriteColor" ) );
		
		isBlinked = true;
	}
	
	private void SetSpriteColor( Color newColor )
	{
		gameObject.transform.Find( "SlicedSpritePanel" ).GetComponent<UISlicedSprite>().color = newColor;
	}

	// set the Bun Type
	public void SetBunType ( int t ) {
		if ( null == spriteFace ) {
			spriteFace = gameObject.transform.Find( "SpriteFace" ).GetComponent<UISprite>();
		}
		bunType = t;
		if(imageType == 0){
			// Sprite names take a letter from the type: bunType 2 gives 'A'+2, so "bun-C". The
			// switch then maps the type to an expression index; for example, type 0 maps to 3,
			// giving "expression-D-0".
			spriteFace.spriteName = "bun-" + ( char )( 65 + bunType );
			switch ( t )
			{
			case 0:
				expressionType = 3;
				break;
			case 1:
				expressionType = 6;
				break;
			case 2:
				expressionType = 11;
				break;
			case 3:
				expressionType = 7;
				break;
			case 4:
				expressionType = 4;
				break;
			case 5:
				expressionType = 9;
				break;
			case 6:
				expressionType = 12;
				break;
			case 7:
				expressionType = 10;
				break;
			case 8:
				expressionType = 1;
				break;
			default: 
				expressionType = 5;
				break;
			}
			SetExpressionType(expressionType);
		}else if(imageType == 1){
			// Shape mode: the sprite is "shape"+t, tinted by a per-type colour; types above 11 all
			// get the default blue tint.
			spriteFace.spriteName = "shape" + t;
			switch (t)
			{
			case 0:
				spriteFace.color = new Color (1f, 0.65f, 0f);
				break;
			case 1:
				spriteFace.color = new Color (0.847f, 0f, 1f);
				break;
			case 2:
				spriteFace.color = new Color (0f, 0.243f, 1f);
				break;
			case 3:
				spriteFace.color = new Color (0.863f, 0f, 0f);
				break;
			case 4:
				spriteFace.color = new Color (0.337f, 1f, 0f);
				break;
			case 5:
				spriteFace.color = new Color (0f, 1f, 1f);
				break;
			case 6:
				spriteFace.color = new Color (1f, 0.412f, 0.412f );
				break;
			case 7:
				spriteFace.color = new Color (1f, 0f, 0.431f);
				break;
			case 8:
				spriteFace.color = new Color (1f, 0.9921f, 0.3921f );
				break;
			case 9:
				spriteFace.color = new Color (0.784f, 1f, 1f);
				break;
			case 10:
				spriteFace.color = new Color (0.0235f, 0.455f, 0f);
				break;
			case 11:
				spriteFace.color = new Color (1f, 0.49f, 0f);
				break;
			default:
				spriteFace.color = new Color (0.0784f, 0.0784f, 1f);
				break;
			}
		}
	}

	// set the Expression
	public void SetExpressionType ( int t ) {
		if ( null == spriteExpr ) {
			spriteExpr = gameObject.transform.Find( "SpriteExp" ).GetComponent<UISprite>();
		}
		spriteExpr.spriteName = "expression-" + ( char )( 65 + t ) + "-0";
	}
}
