/*
 * Asset holding every sprite collection, stored under Resources and loaded again on each
 * GetInstance call; the static helpers list, find and pick collections from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeekSpriteIndex : ScriptableObject {
	public const string indexPath = "Assets/Resources/GeekSprites.asset";
	
	public List<GeekSpriteCollection> collections = new List<GeekSpriteCollection>();
	
	public static CollectionNames GetCollections(){
		GeekSpriteIndex index = GetInstance();
		CollectionNames sheets = new CollectionNames();
		
		sheets.guids = new string[index.collections.Count];
		sheets.names = new string[index.collections.Count];
		
		
		for(int i = 0; i < sheets.guids.Length; i++){
			sheets.names[i] = index.collections[i].niceName;
			sheets.guids[i] = index.collections[i].managerGUID;
		}
		
		return sheets;
	}
	
	public static GeekSpriteReference GetDefault(){
		// Yields the first sprite of the first collection, or null when either list is empty.
		if(GetInstance().collections.Count==0)return null;
		if(GetInstance().collections[0].sprites.Count==0)return null;
		
		return new GeekSpriteReference(GetInstance().collections[0].managerGUID,GetInstance().collections[0].sprites[0].textureGUID);
	}
	
	public static GeekSpriteCollection GetCollection(string name){
		foreach (GeekSpriteCollection collection in GetInstance().collections) {
			// Matches by GUID or display name; the first match wins.
			if(collection.managerGUID==name || collection.niceName==name){
				return collection;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Resources.Load returns null when the asset is missing or of another type, and the helpers
	/// above then throw.
	/// </summary>
	public static GeekSpriteIndex GetInstance(){
		return Resources.Load("GeekSprites") as GeekSpriteIndex;
	}
	
	public class CollectionNames{
		/// <summary>
		/// Parallel arrays: names[i] and guids[i] describe the same collection.
		/// </summary>
		public string[] guids;
		public string[] names;
	}
}
