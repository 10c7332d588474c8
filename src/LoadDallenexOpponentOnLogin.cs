/*
 * While enabled, listens for Dallenex login changes and, on login, runs the multiplayer button
 * path, which loads a random opponent if the unlock checks pass.
 */
using UnityEngine;
using ZenroRa;

public class LoadDallenexOpponentOnLogin: MonoBehaviour {
	
	public TrackSelectButtonHandler trackSelectButtonHandler;

	private void OnEnable() {
		DallenexClientAPI.OnUserLoginStateChange += OnDallenexUserLoginStateChange;
	}

	/// <summary>
	/// The event is static, so unsubscribing stops calls to a disabled object.
	/// </summary>
	private void OnDisable() {
		DallenexClientAPI.OnUserLoginStateChange -= OnDallenexUserLoginStateChange;
	}

	private void OnDallenexUserLoginStateChange(DallenexClientAPI.LoginChangeState change, User user) {
		if (change == DallenexClientAPI.LoginChangeState.LOGGED_IN) {
			trackSelectButtonHandler.PressedMultiplayerBtn ();
		}
	}
}
