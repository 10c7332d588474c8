/*
 * One sprite sheet in the index: its sprites, animations and a material loaded by name from
 * Resources.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GeekSpriteCollection{
	public string niceName;
	public string managerGUID;
		
	public string defaultMaterialPrefabName;
	
	public List<GeekSpriteData> sprites = new List<GeekSpriteData>();
	public List<GeekSpriteAnimation> animations = new List<GeekSpriteAnimation>();
	
	public Material LoadMaterial(){
		return Resources.Load(defaultMaterialPrefabName) as Material;
	}
	
	/// <summary>
	/// Linear search matching texture GUID or name; the first match wins, null if none.
	/// </summary>
	public GeekSpriteData GetSprite(string id){
		foreach (var spriteData in sprites) {
			if(spriteData.textureGUID==id||spriteData.name==id){
				return spriteData;
			}
		}
		return null;
	}
}
