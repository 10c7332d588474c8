/*
 * A sprite reference that also carries its own layout config, used as one frame of an animation.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedGeekSpriteReference:GeekSpriteReference {
	public SpriteConfigData config = new SpriteConfigData();
	
	public AnimatedGeekSpriteReference(string collectionGUID,string textureGUID):base(collectionGUID,textureGUID){ }
	
}
