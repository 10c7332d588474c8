/*
 * A Unity component holding inspector-assigned text assets alongside GhostInfo entries.
 */
using UnityEngine;

	public class AiGhostInfo : MonoBehaviour
	{
		public TextAsset[] ghostTextAsset;
		public GhostInfo[] ghosts;
	}
