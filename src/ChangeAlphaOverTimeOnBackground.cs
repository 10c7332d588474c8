/*
 * Fades a material's alpha from 0 to 1 and back to 0, each fade lasting the car-select button
 * time, with iTween calling the inherited SetNewAlpha_OnMaterial on each update.
 */
using System.Collections;
using UnityEngine;

public class ChangeAlphaOverTimeOnBackground : ChangeAlphaOverTime {

    private float fromAlpha;
    private float toAlpha;

    private void Awake ()
    {
        SetNewAlpha_OnMaterial (1);
    }

	public IEnumerator TweenAlpha () {
        fromAlpha = 0;
        toAlpha = 1;
        TweenNow ();
        // The wait equals the fade time, so the fade-out starts as the fade-in ends.
        yield return new WaitForSeconds (TweenTimeReferences.timeForCarSelectButtonsToChangePosition);
        fromAlpha = 1;
        toAlpha = 0;
        TweenNow ();
    }

    private void TweenNow ()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", fromAlpha, "to", toAlpha, "time", TweenTimeReferences.timeForCarSelectButtonsToChangePosition,
			"onupdate", "SetNewAlpha_OnMaterial", "ignoretimescale", true,
			"easetype", "linear"));
    }
}
