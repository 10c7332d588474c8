// Stand-in for 2D Toolkit's tk2dTextMesh (third-party Unity package): holds the text and its style; nothing is drawn.
// tk2dFontChar / tk2dFontKerning are the game's own (src/TK2DUtil.cs).
using UnityEngine;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Color color2 = Color.white;
	public Vector3 scale = Vector3.one;
	public bool formatting;
	public int wordWrapWidth;

	// Rebuilds the mesh on a device; here the fields above are all there is.
	public void Commit()
	{
	}
}
