/*
 * Each frame, shifts this bar along x by −2.20667 per second of boost left, never going above
 * −7.8. It starts once the player's car references are found and ready.
 */
using UnityEngine;

public class SizeOfTimeLeftBar : MonoBehaviour {
	[HideInInspector]
	public CarScriptReferences carScriptReferences;
	
	void Update () {
		if(carScriptReferences == null)
		{
			if(GameObject.Find("PlayersCar") != null)
			{
				carScriptReferences = GameObject.Find("PlayersCar").GetComponent<CarScriptReferences>();
			}
		}
		else if(carScriptReferences.scriptsDeclared)
		{
				float xToUseForBoostbarSize = (carScriptReferences.carSettings.boostTimeAllowed - carScriptReferences.rocketBoost.rocketBoostTimeUsed) * -2.20667f;
			
					// Mathf.Min caps x at −7.8; for example, 2 s left gives −4.41, so the bar
					// stays at −7.8.
					transform.localPosition = new Vector3(Mathf.Min(-7.8f, xToUseForBoostbarSize), transform.localPosition.y, transform.localPosition.z);
		}
	}
	
}
