/*
 * Lays out a nine-slice frame around this object's center GeekSprite. Rescale pushes one scale and
 * the center's colors to every assigned piece, regenerates and resizes the center and edges, then
 * places edges, corners and decorations by matching mesh corners against the center's QuadData.
 * Left with right, and top with bottom, are handled only as pairs; corners and decorations each
 * stand alone. Each mesh is regenerated before its QuadData is read, so the order of steps
 * matters.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GeekSprite9Slice : GeekSpriteWorldSizing {
	
	public GeekSpriteWorldSizing leftSprite;
	public GeekSpriteWorldSizing rightSprite;
	public GeekSpriteWorldSizing topSprite;
	public GeekSpriteWorldSizing bottomSprite;
	public GeekSprite topLeftSprite;
	public GeekSprite topRightSprite;
	public GeekSprite bottomLeftSprite;
	public GeekSprite bottomRightSprite;
	
	public GameObject topDecoration;
	public GameObject bottomDecoration;
	
	
	public float scaleAll = 1;
	
	public override void Rescale ()
	{		
		// The center is regenerated at the shared scale with a vertical gradient before
		// base.Rescale, and its corners are read only after both.
		sprite.config.scale = scaleAll;
		sprite.config.colorType = SpriteConfigData.ColorType.GRADIENT_VERTICAL;
			
		sprite.RegenerateMesh();
		
		base.Rescale();

		QuadData centerQuadData = sprite.currentQuadData;
		
		
		if(leftSprite!=null && rightSprite!=null){
			// The side pieces are disabled and driven from here: their height follows this
			// object's worldSizeY and their width is set to 0.
			leftSprite.enabled = false;
			rightSprite.enabled = false;
			
			leftSprite.worldSizeY = rightSprite.worldSizeY = worldSizeY;
			leftSprite.worldSizeX = rightSprite.worldSizeX = 0;
			
			leftSprite.sprite.config.scale = rightSprite.sprite.config.scale = scaleAll;
			leftSprite.sprite.config.colorType = rightSprite.sprite.config.colorType = SpriteConfigData.ColorType.GRADIENT_VERTICAL;
			// Both sides receive the center's colors array itself, not a copy, so they show the
			// same vertical gradient.
			leftSprite.sprite.config.colors = rightSprite.sprite.config.colors = sprite.config.colors;
			
			leftSprite.sprite.RegenerateMesh();
			rightSprite.sprite.RegenerateMesh();
		
			leftSprite.Rescale();
			rightSprite.Rescale();
		}
		
		if(topSprite!=null && bottomSprite != null){
			topSprite.enabled = false;
			bottomSprite.enabled = false;

			topSprite.worldSizeX = bottomSprite.worldSizeX = worldSizeX;
			topSprite.worldSizeY = bottomSprite.worldSizeY = 0;
			
			topSprite.sprite.config.scale = bottomSprite.sprite.config.scale = scaleAll;
			// Top and bottom edges each get one flat color, the top from colors[0] and the bottom
			// from colors[3].
			topSprite.sprite.config.colorType = SpriteConfigData.ColorType.SOLID;

			bottomSprite.sprite.config.colors = new Color[]{
				sprite.config.colors[3],
				sprite.config.colors[3],
				sprite.config.colors[3],
				sprite.config.colors[3]
			};

			topSprite.sprite.config.colors = new Color[]{
				sprite.config.colors[0],
				sprite.config.colors[0],
				sprite.config.colors[0],
				sprite.config.colors[0]
			};

			topSprite.sprite.RegenerateMesh();
			bottomSprite.sprite.RegenerateMesh();

			topSprite.Rescale();
			bottomSprite.Rescale();
		}
		
		if(leftSprite!=null && rightSprite!=null){
			// Edges are reparented under this object, then moved so left's top-right meets the
			// center's top-left and right's top-left meets its top-right.
			leftSprite.transform.parent = transform;
			rightSprite.transform.parent = transform;	
		
			QuadData leftQuadData = leftSprite.sprite.currentQuadData;
			QuadData rightQuadData = rightSprite.sprite.currentQuadData;
			leftSprite.transform.localPosition = -leftQuadData.topRight.pos + centerQuadData.topLeft.pos;
			rightSprite.transform.localPosition = -rightQuadData.topLeft.pos + centerQuadData.topRight.pos;
		}
		
		if(topSprite!=null && bottomSprite != null){	

			topSprite.transform.parent = transform;		
			bottomSprite.transform.parent = transform;	
		
		
			QuadData topQuadData = topSprite.sprite.currentQuadData;
			QuadData bottomQuadData = bottomSprite.sprite.currentQuadData;
			
			// The top piece's topLeft meets the center's bottomLeft, and the bottom piece's
			// bottomLeft meets the center's topLeft, as QuadData names them.
			topSprite.transform.localPosition = -topQuadData.topLeft.pos + centerQuadData.bottomLeft.pos;
			bottomSprite.transform.localPosition = -bottomQuadData.bottomLeft.pos + centerQuadData.topLeft.pos;
		}
		
		// Corners are not reparented, so their localPosition is relative to their existing parent;
		// top corners use colors[0], bottom corners colors[2].
		if(topLeftSprite!=null){
			topLeftSprite.config.scale = scaleAll;
			topLeftSprite.config.colorType = SpriteConfigData.ColorType.SOLID;
			topLeftSprite.config.colors = new Color[]{
					sprite.config.colors[0],
					sprite.config.colors[0],
					sprite.config.colors[0],
					sprite.config.colors[0]
			};
			
			topLeftSprite.RegenerateMesh();	
			QuadData quad = topLeftSprite.currentQuadData;	
			topLeftSprite.transform.localPosition = -quad.topRight.pos + centerQuadData.bottomLeft.pos;
		}
		
		if(topRightSprite!=null){
			topRightSprite.config.scale = scaleAll;
			topRightSprite.config.colorType = SpriteConfigData.ColorType.SOLID;
			topRightSprite.config.colors = new Color[]{
					sprite.config.colors[0],
					sprite.config.colors[0],
					sprite.config.colors[0],
					sprite.config.colors[0]
			};
			
			topRightSprite.RegenerateMesh();	
			
			QuadData quad = topRightSprite.currentQuadData;
			topRightSprite.transform.localPosition = -quad.topLeft.pos + centerQuadData.bottomRight.pos;
		}
		
		if(bottomLeftSprite!=null){
			bottomLeftSprite.config.scale = scaleAll;
			bottomLeftSprite.config.colorType = SpriteConfigData.ColorType.SOLID;
			bottomLeftSprite.config.colors = new Color[]{
					sprite.config.colors[2],
					sprite.config.colors[2],
					sprite.config.colors[2],
					sprite.config.colors[2]
			};
			
			bottomLeftSprite.RegenerateMesh();	
			
			QuadData quad = bottomLeftSprite.currentQuadData;
			bottomLeftSprite.transform.localPosition = -quad.bottomRight.pos + centerQuadData.topLeft.pos;
		}
		
		if(bottomRightSprite!=null){
			bottomRightSprite.config.scale = scaleAll;
			bottomRightSprite.config.colorType = SpriteConfigData.ColorType.SOLID;
			bottomRightSprite.config.colors = new Color[]{
					sprite.config.colors[2],
					sprite.config.colors[2],
					sprite.config.colors[2],
					sprite.config.colors[2]
			};
			
			bottomRightSprite.RegenerateMesh();	
			
			QuadData quad = bottomRightSprite.currentQuadData;
			bottomRightSprite.transform.localPosition = -quad.bottomLeft.pos + centerQuadData.topRight.pos;
		}
		
		if(topDecoration!=null){
			// Placed at the center's bottomLeft plus half its width, with its own z added to the
			// corner's z, then raised by the top edge's height if present.
			topDecoration.transform.localPosition = centerQuadData.bottomLeft.pos + new Vector3(centerQuadData.meshWidth*.5f,0,topDecoration.transform.localPosition.z);
			if(topSprite!=null){
				topDecoration.transform.localPosition += new Vector3(0,topSprite.sprite.currentQuadData.meshHeight,0);
			}
		}
		if(bottomDecoration!=null){
			// Mirror of the top decoration: anchored at the center's topLeft plus half the width,
			// lowered by the bottom edge's height.
			bottomDecoration.transform.localPosition = centerQuadData.topLeft.pos + new Vector3(centerQuadData.meshWidth*.5f,0,bottomDecoration.transform.localPosition.z);
			if(bottomSprite!=null){
				bottomDecoration.transform.localPosition += new Vector3(0,-bottomSprite.sprite.currentQuadData.meshHeight,0);
			}
		}
	}
}
