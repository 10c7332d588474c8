/*
 * Serializable record of one sprite: quad geometry, name, texture GUID and the texture's pixel
 * size.
 */
using UnityEngine;

[System.Serializable]
public class GeekSpriteData{
	public QuadData data;
	public string name;
	public string textureGUID;
	
	public int textureWidth;
	public int textureHeight;
	
	public GeekSpriteData(QuadData data, string name, string textureGUID, int textureWidth, int textureHeight){
		this.data = data;
		this.name = name;
		this.textureGUID = textureGUID;
		
		this.textureWidth = textureWidth;
		this.textureHeight = textureHeight;
	}
}
