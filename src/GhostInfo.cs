/*
 * A plain data holder for one ghost's track, rating, car values, asset and name.
 */
using UnityEngine;

	public class GhostInfo
	{
		public int track;
		public int rating;
		public string carValues;

		public TextAsset textAsset;
		public string nameOfGhost;
	}
