/*
 * A coroutine pulses a sprite's alpha between 0 and 1 in steps of 0.05 per frame and writes it to
 * all four corner colours. It loops until stopped, for example by StopAllCoroutines on the same
 * object. A full cycle is about 40 frames, 20 rising and 20 falling.
 */
using UnityEngine;
using System.Collections;

public class FlashRenderers : MonoBehaviour
{
	public System.Collections.IEnumerator UpdateColourOfSprite(GeekSprite sprite)
	{
		float alphaChangeValue = 0.05f;
		float alphaAmount = 0;
		Color currentColour = Color.white;
		
		while(true)
		{
			alphaAmount += alphaChangeValue;
			
			if(alphaAmount >= 1)
			{
				alphaAmount = 1;
				alphaChangeValue = alphaChangeValue * -1.0f;
			}
			if(alphaAmount <= 0)
			{
				alphaAmount = 0;
				alphaChangeValue = alphaChangeValue * -1.0f;
			}
			
			// The colour stays white, and only the alpha changes.
			currentColour = new Color(currentColour.r, currentColour.g, currentColour.b, alphaAmount);
			
			sprite.config.colors[0] = currentColour;
			sprite.config.colors[1] = currentColour;
			sprite.config.colors[2] = currentColour;
			sprite.config.colors[3] = currentColour;
			
			sprite.UpdateColors();
			
			yield return null;
		}
	}
}
