/*
 * A named list of sprite frames, each with its own config, plus a frame rate.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GeekSpriteAnimation{
	public string name = "Unknown";
	public float frameRate = 30;
	public List<AnimatedGeekSpriteReference> sprites = new List<AnimatedGeekSpriteReference>();
	
}
