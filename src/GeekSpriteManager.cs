/*
 * Inspector settings for building an atlas from textures: output sizes, padding and vertex scale;
 * the class holds data only. Each TextureSize value equals its size number.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeekSpriteManager : MonoBehaviour {
	
	public enum TextureSize{
		Size_32=32,
		Size_64=64,
		Size_128=128,
		Size_256=256,
		Size_512=512,
		Size_1024=1024,
		Size_2048=2048,
		Size_4096=4096
	}
	
	public bool exportAsResource;
	public List<TextureSize> additionalOutputQualitys;
	
	public Texture2D[] textures;
	public Texture2D atlas;
	public Material material;
	
	public float vertexScale = 0.002f;
	public int padding = 5;
	public TextureSize atlasSize = TextureSize.Size_2048;
	
	
}
