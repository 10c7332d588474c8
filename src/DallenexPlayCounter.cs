/*
 * Records sign-ins and reports each login-state change to tracking, and on a login or registration
 * submits a zero score once per user id. Handlers are only attached while the component is
 * enabled.
 */
using ZenroRa;
using UnityEngine;


public class DallenexPlayCounter : MonoBehaviour
{
	private void OnEnable()
	{
		// Paired with the removal in OnDisable, so a disabled or destroyed component receives no
		// further login events.
		DallenexClientAPI.OnUserLoginStateChange += OnDallenexUserLoginStateChange;
	}

	private void OnDisable()
	{
		DallenexClientAPI.OnUserLoginStateChange -= OnDallenexUserLoginStateChange;
	}

	private void OnDallenexUserLoginStateChange(DallenexClientAPI.LoginChangeState change, User user) {
		// Set on every change, including logouts, so the flag only ever moves to 1.
		PlayerPrefs.SetInt(PlayerPrefsStrings.hasEverSignedInToDallenex, 1);
		if(change == DallenexClientAPI.LoginChangeState.REGISTERED) {
			Tracking.TrackThisWithString("DallenexRegister", DallenexClientAPI.instance.userManager.localUser.username);
		}
		if(change == DallenexClientAPI.LoginChangeState.LOGGED_IN) {
			Tracking.TrackThis("DallenexLogin");
		}
		if(change == DallenexClientAPI.LoginChangeState.LOGGED_OUT) {
			Tracking.TrackThis("DallenexLogout");
		}
		if(change == DallenexClientAPI.LoginChangeState.LOGGED_IN || change == DallenexClientAPI.LoginChangeState.REGISTERED) {
			// The flag key ends with the user id, so each user gets a separate flag; an absent key
			// reads as 0, which lets the first login pass.
			if(PlayerPrefs.GetInt(PlayerPrefsStrings.HasSubmittedScoreForUser + user.id.ToString()) == 0) {
				// Set before the request is sent, so a failed submission is not retried on later
				// logins.
				PlayerPrefs.SetInt(PlayerPrefsStrings.HasSubmittedScoreForUser + user.id.ToString(), 1);
				DallenexClientAPI.instance.HandleRequest<ScoreSubmitRequest, ScoreSubmitRequestResult>(
					new ScoreSubmitRequest(0.0f),
					delegate(ScoreSubmitRequest request, ScoreSubmitRequestResult result, RequestState state) {
						if (state.result == RequestState.Result.SUCCESS)
						{
						}
					}
				);
			}
		}
	}
}
