/*
 * Shows the coin bonus for signing up in its text mesh, formatted through ThousandSeparate.
 */
using UnityEngine;

public class DallenexPersuaderGuiManager : MonoBehaviour {
	public tk2dTextMesh title;
	public tk2dTextMesh extraCoinsForSigningUp;


	public void SetCoinsToReward(int coinsToRewardFromSigningUp)
	{
		extraCoinsForSigningUp.text = string.Empty + coinsToRewardFromSigningUp.ThousandSeparate();
	}
}
