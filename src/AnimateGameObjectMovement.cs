/*
 * Coroutines that slide GUI objects between anchor transforms with iTween. The tweens ignore time
 * scale, but the WaitForSeconds delays use scaled time. AnimateGosInThenOut moves the old object
 * out, waits for that slide, then brings the new one in. AnimateSingleGo moves one object. Both
 * finish by playing the slide-out sound, even when the object passed in is null.
 */
using UnityEngine;
using System.Collections;

public static class AnimateGameObjectMovement{
	
	public static IEnumerator AnimateGosInThenOut(GameObject newGameObjectToShow, GameObject oldGameObjectToRemove, Transform activePos, Transform inactivePos, float delayStartTime, float animationTime)
	{
		yield return new WaitForSeconds(delayStartTime);
		
		if(oldGameObjectToRemove != null)
		{
			iTween.MoveTo(oldGameObjectToRemove, iTween.Hash(
				"position", inactivePos.position,
				"time", animationTime,
				"islocal", true,
				"easetype", iTween.EaseType.easeInOutCubic,
				"ignoretimescale", true) );
		}
		
		// animate from active to inactive
		yield return new WaitForSeconds(animationTime);
		
		if(newGameObjectToShow != null)
		{
			// The incoming object always takes a fixed 0.3 seconds, whatever animationTime is.
			iTween.MoveTo(newGameObjectToShow.gameObject, iTween.Hash(
				"position", activePos.position,
				"time", 0.3f,
				"islocal", true,
				"easetype", iTween.EaseType.easeInOutCubic,
				"ignoretimescale", true) );
		}
		ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.SLIDE_OUT);
	}
	
	public static IEnumerator AnimateSingleGo(GameObject goToMove, Transform posToMoveTo, float delayStartTime, float animationTime)
	{
		yield return new WaitForSeconds(delayStartTime);
		
		if(goToMove != null)
		{
			iTween.MoveTo(goToMove, iTween.Hash(
				"position", posToMoveTo.position,
				"time", animationTime,
				"islocal", true,
				"easetype", iTween.EaseType.easeInOutCubic,
				"ignoretimescale", true) );
		}

		ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.SLIDE_OUT);

	}
}
