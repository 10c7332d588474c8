/*
 * Layout and color settings for one GeekSprite mesh: tiling, scale, padding, UV contraction and
 * flips, crop, alignment and four corner colors, plus derived vertex and index counts.
 */
using UnityEngine;

[System.Serializable]
public class SpriteConfigData{
	
	public enum Align{BOTTOM_RIGHT	 	= 0,		BOTTOM_CENTER 	= 1,		BOTTOM_LEFT = 2,
				   	  TOP_RIGHT  		= 3,		TOP_LEFT		= 4,		TOP_CENTER = 5,
			   		  LEFT_CENTER		= 6,		RIGHT_CENTER 	= 7,		CENTER = 8}
	
	public enum ColorType{SOLID, GRADIENT_VERTICAL, GRADIENT_HORIZONTAL, GRADIENT_ADVANCED}
	public bool swapUVX;
	public bool swapUVY;
	public bool tileUVX;
	public bool tileUVY;
	public float scale = 1;	
	public float scaleX = 1;
	public float scaleY = 1;
	public float paddingX;
	public float paddingY;
	public int tilesX = 1;
	public int tilesY = 1;
	public float offsetZ = 0;
	
	public ColorType colorType;
	
	public bool pixelPerfectTexture;
	
	public float contractUVLeft;
	public float contractUVRight;
	public float contractUVTop;
	public float contractUVBottom;	
	
	public Rect crop = new Rect(0,0,1,1);
	/// <summary>
	/// GeekSprite reads colors[i % 4] per vertex, so four entries are expected.
	/// </summary>
	public Color[] colors = new Color[]{new Color(1,1,1), new Color(1,1,1), new Color(1,1,1), new Color(1,1,1)};
	
	public Align alignType = Align.CENTER;
	
	/// <summary>
	/// Four vertices and six triangle indices per tile; 3 by 2 tiles give 24 and 36.
	/// </summary>
	public int totalVerts{get{return 4 * (tilesX * tilesY);}}
	public int totalTri{get{return 6 * (tilesX * tilesY);}}
	
	public Color color{set{
		colors = new Color[]{value,value,value,value};
	}}
	
	/// <summary>
	/// Builds a new array from the first four colors with the new alpha, so anything sharing the
	/// old array keeps its old values.
	/// </summary>
	public float alpha{set{
		colors = new Color[]{
			new Color(colors[0].r,colors[0].g,colors[0].b,value),
			new Color(colors[1].r,colors[1].g,colors[1].b,value),
			new Color(colors[2].r,colors[2].g,colors[2].b,value),
			new Color(colors[3].r,colors[3].g,colors[3].b,value)
		};
	}}
}
