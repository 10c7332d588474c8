/*
 * Points to a sprite by collection and texture GUID, resolving both through the index on every
 * property read.
 */
using UnityEngine;
using System;

[Serializable]
public class GeekSpriteReference {
	public string textureGUID = string.Empty;
	public string collectionGUID = string.Empty;

	public GeekSpriteReference(string collectionID, string textureID){
		collectionGUID = collectionID;
		textureGUID = textureID;
	}
	
	public GeekSpriteData sprite{
		get{
			// Throws when the collection GUID no longer resolves, so check IsValid first.
			return collection.GetSprite(textureGUID);
		}
	}
	
	public GeekSpriteCollection collection{
		get{
			return GeekSpriteIndex.GetCollection(collectionGUID);
		}
	}
	
	public QuadData data{
		get{
			return sprite.data;
		}
	}

	/// <summary>
	/// Both strings must be set and both lookups succeed; SwapSprite ignores references that fail
	/// this.
	/// </summary>
	public bool IsValid(){
		if(string.IsNullOrEmpty(collectionGUID)) return false;
		if(string.IsNullOrEmpty(textureGUID)) return false;

		return collection!=null&&sprite!=null;
	}
	
	public override string ToString ()
	{
		return string.Format ("[GeekSpriteReference: collectionGUID={0} textureGUID={1}]", collectionGUID, textureGUID);
	}

}
