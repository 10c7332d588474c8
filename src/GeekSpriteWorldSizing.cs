using UnityEngine;

/// <summary>
/// Stretches a GeekSprite to a size in world units: worldSizeX by worldSizeY, an axis left at 0
/// keeping the sprite's own size. Rescales itself when a size changes while enabled; a 9-slice
/// turns its pieces' off and rescales them itself.
/// </summary>
[ExecuteInEditMode]
public class GeekSpriteWorldSizing : MonoBehaviour
{
	public GeekSprite sprite;
	public float worldSizeX;
	public float worldSizeY;

	private float lastSizeX = -1;
	private float lastSizeY = -1;

	void Update()
	{
		if ((worldSizeX != lastSizeX || worldSizeY != lastSizeY) && HasSprite())
		{
			lastSizeX = worldSizeX;
			lastSizeY = worldSizeY;
			Rescale();
		}
	}

	private bool HasSprite()
	{
		return sprite != null && sprite.sprite != null && sprite.sprite.IsValid();
	}

	public virtual void Rescale()
	{
		if (!HasSprite())
		{
			return;
		}

		QuadData quad = sprite.originalQuadData;
		SpriteConfigData config = sprite.config;
		if (worldSizeX > 0 && quad.meshWidth > 0)
		{
			config.scaleX = worldSizeX / (quad.meshWidth * config.scale * config.tilesX);
		}
		if (worldSizeY > 0 && quad.meshHeight > 0)
		{
			config.scaleY = worldSizeY / (quad.meshHeight * config.scale * config.tilesY);
		}
		sprite.RegenerateMesh();
	}
}
