using UnityEngine;
using ZenroRa;


public class CoinRewarderUponSignup : MonoBehaviour {
	
	void OnEnable()
	{
		DallenexClientAPI.OnUserLoginStateChange += HandleLoginStateChange;
	}
	
	void OnDisable()
	{
		DallenexClientAPI.OnUserLoginStateChange -= HandleLoginStateChange;
	}
	

	void HandleLoginStateChange (DallenexClientAPI.LoginChangeState change, User user)
	{
		if(change == DallenexClientAPI.LoginChangeState.LOGGED_IN)
		{
			DallenexPersuaderPopup dallenexPersuaderPopup = WindowManager.defaultManager.getWindowOfType<DallenexPersuaderPopup>();
			if(dallenexPersuaderPopup != null && !dallenexPersuaderPopup.comingFromTrackSelectSoShowPlayAsGuestButton)
			{//if not coming from track selected then we must be coming from raceLost so we reward extra coins
				RaceFinishedManager.RewardExtraCoinsAfterDallenexSignup(dallenexPersuaderPopup.coinsToRewardFromDallenex);
				CorePopupCreator.HidePopup();
				Debug.LogError("Just rewarded coins for signing up at end of race");
			}//else user has pressed play as guest, if they then sign up we don't reward them any extra expendables
			Debug.LogWarning("User signed in after seeing persuader popup");
		}
		
	}
}
