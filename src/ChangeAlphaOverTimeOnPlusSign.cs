/*
 * On start, iTween loops the alpha from 0 to 1 and back, taking timeToTake seconds each way and
 * ignoring time scale, through SetNewAlpha_OnGeekSprite callbacks.
 */
using UnityEngine;

public class ChangeAlphaOverTimeOnPlusSign : ChangeAlphaOverTime
{
	public float timeToTake;
	
	private void Start()
    {
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0, "to", 1, "time", timeToTake, 
		    "onupdate", "SetNewAlpha_OnGeekSprite", "ignoretimescale", true, "easetype", "linear", "looptype", "pingPong"));
	}
}
