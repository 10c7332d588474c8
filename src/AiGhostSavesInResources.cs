/*
 * Defines a serializable opponent record and a manager for it, exposing one shared manager through
 * a ResourceScriptManager lookup.
 */
using UnityEngine;

[System.Serializable]
public class _AiGhostSavesInResources : ManagedDefinition<_AiGhostSavesInResources.Opponent>
{
	public enum Opponent
	{
		aaa
	}
	public string nameOfAiPlayer; 
	public string carDetails;
	public TextAsset posAndRots;
	public string buttonInput;
}

public class AiGhostSavesInResources : DefinitionManager<_AiGhostSavesInResources,_AiGhostSavesInResources.Opponent>
{
	public static AiGhostSavesInResources instance
	{
		// The lookup runs on every access, and nothing is cached in this class.
		get {return ResourceScriptManager.GetInstance<AiGhostSavesInResources>();}
	}
}
