/*
 * Each frame, moves this text vertically between a bottom and a top height to show the player's
 * remaining boost time. It starts once the player's car references are found and ready.
 */
using UnityEngine;

public class PosOfBoostText : MonoBehaviour {
	float yPos;
	CarScriptReferences playerCarScriptReferences;
	float topPoint = 37.49106f;
	float bottomPoint = 1.342142f;
	
	
	void Update () {
		if(playerCarScriptReferences == null)
		{
			// The search repeats every frame until an object named PlayersCar exists; the
			// references are then taken from the object named PlayerCarScriptRefs.
			if(GameObject.Find("PlayersCar") != null)
			{
				playerCarScriptReferences = GameObject.Find("PlayerCarScriptRefs").GetComponent<CarScriptReferences>();
			}
		}
		else if(playerCarScriptReferences.scriptsDeclared)
		{
			if(playerCarScriptReferences.rocketBoost.rocketBoostTimeUsed < playerCarScriptReferences.carSettings.boostTimeAllowed)
			{
				// Height rises by (top − bottom) / 30 for each second of boost left; for example,
				// 15 s left gives 1.20496 × 15 + 1.34214 ≈ 19.42.
				yPos = (((topPoint - bottomPoint) / 30) * (playerCarScriptReferences.carSettings.boostTimeAllowed - playerCarScriptReferences.rocketBoost.rocketBoostTimeUsed)) + bottomPoint;
			}
			else
			{
				yPos = bottomPoint;
			}
			
			
			
			transform.localPosition = new Vector3(transform.localPosition.x, yPos, transform.localPosition.z);
		}
	}
}
