using System.Collections;
using UnityEngine;

public class ChangeAlphaOverTimeOnBackground : ChangeAlphaOverTime {

    private float fromFloat;
    private float toFloat;

    private void Awake ()
    {
        SetNewAlpha_OnMaterial (1);
    }

	public IEnumerator TweenAlpha () {
        fromFloat = 0;
        toFloat = 1;
        TweenNow ();
        yield return new WaitForSeconds (TweenTimeReferences.timeForCarSelectButtonsToChangePosition);
        fromFloat = 1;
        toFloat = 0;
        TweenNow ();
    }

    private void TweenNow ()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", fromFloat, "to", toFloat, "time", TweenTimeReferences.timeForCarSelectButtonsToChangePosition,
			"onupdate", "SetNewAlpha_OnMaterial", "ignoretimescale", true,
			"easetype", "linear"));
    }
}
