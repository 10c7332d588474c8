/*
 * While enabled, listens for login state changes; when a user registers, it sends a score submit
 * request of 0 and logs the result.
 */
using UnityEngine;
using ZenroRa;

public class SubmitScoreUponDallenexRegister : StaticScript {
	
	void OnEnable () {
		DallenexClientAPI.OnUserLoginStateChange += OnDallenexRegister;
	}
	
	void OnDisable () {
		DallenexClientAPI.OnUserLoginStateChange -= OnDallenexRegister;
	}
	
	/// <summary>
	/// All other login changes are only logged.
	/// </summary>
	void OnDallenexRegister(DallenexClientAPI.LoginChangeState change, User user){
		Debug.LogError(change);
		if(change == DallenexClientAPI.LoginChangeState.REGISTERED){
			Debug.LogError("erg");
			DallenexClientAPI.instance.HandleRequest(new ScoreSubmitRequest(0f), delegate(ScoreSubmitRequest request, ScoreSubmitRequestResult result, RequestState state) {
				Debug.LogError(state.result);
			});
			Debug.LogError("hjk");
		}
	}
}
