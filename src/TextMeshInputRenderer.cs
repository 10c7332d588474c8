/*
 * Draws a TextInputElement's text into a TextMesh every frame. The mesh's starting text becomes
 * the input's default, a blinking cursor is added while editing, and the text is coloured by
 * whether the last validation failed.
 */
using UnityEngine;

[RequireComponent (typeof (TextInputElement))]
[RequireComponent (typeof (TextMesh))]
public class TextMeshInputRenderer : MonoBehaviour
{
	#region properties
	private TextInputElement textInput;
	private TextMesh textMesh;
	public bool showCursor = true;
	public int wordWrap = -1;
	public Color validColor = Color.white;
	public Color invalidColor = Color.red;
	/// <summary>
	/// Set by a failed validation and cleared by the next OnUpdate, which the input raises on every
	/// edited frame.
	/// </summary>
	private bool highlightAsInvalid = false;
	#endregion
	#region functions
	private void Awake()
	{
		this.textInput = GetComponent<TextInputElement>();
		this.textMesh = GetComponent<TextMesh>();
		this.textInput.SetText(this.textMesh.text, true);
	}
	private void OnEnable()
	{
		this.textInput.OnUpdate += HandleTextUpdate;
		this.textInput.OnValidateFail += HandleValidateFailed;
	}
	
	private void OnDisable()
	{
		this.textInput.OnUpdate -= HandleTextUpdate;
		this.textInput.OnValidateFail -= HandleValidateFailed;
	}
	
	/// <summary>
	/// Handles the text update for the associated TextInputElement.
	/// </summary>
	private void HandleTextUpdate()
	{
		this.highlightAsInvalid = false;
	}
	
	/// <summary>
	/// Handles the validate failed event for the associated TextInputElement.
	/// </summary>
	private void HandleValidateFailed()
	{
		this.highlightAsInvalid = true;
	}
	
	void Update()
	{
		string text;
		
		if (this.textInput.IsEditing())
		{
			// The cursor toggles every half second. At 1.3 seconds, (int)2.6 is 2, which is even,
			// so "|" shows; at 1.6 seconds it is 3 and nothing shows.
			text = this.textInput.GetDisplayText() + ( this.showCursor ? (( (int)(Time.time*2.0f) % 2 == 0 ) ? "|" : string.Empty ):string.Empty) ;
		}
		else
		{
			text = this.textInput.GetDisplayText();
		}
		
		if ( this.wordWrap > 0 )
		{
			text = text.Wrap( this.wordWrap );
		}
		
		Color use = ( this.highlightAsInvalid ) ?  this.invalidColor : this.validColor;
		
		// Uses a rich-text colour tag. The hex drops alpha, so Color.red yields "FF0000".
		text = "<color=\"#" + ColorToHex( use ) + "\">" + text + "</color>";
		
		this.textMesh.text = text;
	}
	
	private string ColorToHex( Color32 color )
    {
        return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
    }

    private Color HexToColor( string hex )
    {
        // Reads the first six hex digits as red, green and blue with full alpha. A shorter string
        // throws.
        byte r = byte.Parse( hex.Substring ( 0, 2 ), System.Globalization.NumberStyles.HexNumber );
        byte g = byte.Parse( hex.Substring ( 2, 2 ), System.Globalization.NumberStyles.HexNumber );
        byte b = byte.Parse( hex.Substring ( 4, 2 ), System.Globalization.NumberStyles.HexNumber );
        return new Color32( r, g, b, 255);
    }
}
#endregion
