/*
 * A Unity component holding one AI player's name, car details, input string and position asset.
 */
using UnityEngine;

	public class AiGhostSavesInResourcesTwo : MonoBehaviour
	{
		public string nameOfAiPlayer; 
		public string carDetails;
		public TextAsset posAndRots;
		public string buttonInput;
	}
