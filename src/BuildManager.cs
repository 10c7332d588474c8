/*
 * Holds build packs and the level list, and turns the included levels into an ordered array of
 * scene paths.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildManager : MonoBehaviour {

	public BuildPack[] packs;

	public List<LevelData> levels;

	/// <summary>
	/// Counts the included levels to size the array, then fills it, swapping a default level into
	/// slot 0. For example, included A and then B(default) gives [AssetsB, AssetsA].
	/// </summary>
	public string[] GetActiveLevels(){
		int n = 0;
		foreach(LevelData d in levels){
			n += d.include?1:0;
		}
		string[] l = new string[n];
		n = 0;
		foreach(LevelData d in levels){
			if(d.include){
				l[n] = "Assets" + d.path;
				if(d.isDefault){
					l[n] = l[0];
					l[0] = "Assets" + d.path;
				}
				n++;
			}
		}
		return l;
	}
}

[System.Serializable]
public class LevelData{
	public string path;
	public bool include;
	public bool isDefault;
}
