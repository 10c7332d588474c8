/*
 * Shows the coin store. Four purchase buttons each map to one IapManager product id and buy
 * through StoreManager when purchases are allowed. A back button closes the window, and a
 * free-coins button opens a free-coins popup or an offer service. While enabled, the window
 * disables and clears global camera input, fetches an ad on each new session, and tracks whether
 * an ad is available from the ad events. DeclarePopupStatus blocks every button while a popup is
 * open and switches off their press effects.
 */
using UnityEngine;

public class IapWindow : WindowJH {
	
	public InputElement iapBtn1;
	public InputElement iapBtn2;
	public InputElement iapBtn3;
	public InputElement iapBtn4;
	public InputElement closeWindowBtn;
	public InputElement freeCoinsBtn;
	
	/// <summary>
	/// While true, every button handler ignores input. It is set only through DeclarePopupStatus.
	/// </summary>
	bool popupOpen = false;
	
	/// <summary>
	/// Set by the ad received and failed events, and reset to false in Start.
	/// </summary>
	bool adAvailable = false;
	
	public EffectButtonOnPress effectButtonOnPress_iap1;
	public EffectButtonOnPress effectButtonOnPress_iap2;
	public EffectButtonOnPress effectButtonOnPress_iap3;
	public EffectButtonOnPress effectButtonOnPress_iap4;
	public EffectButtonOnPress effectButtonOnPress_back;
	public EffectButtonOnPress effectButtonOnPress_freeCoins;
	
	/// <summary>
	/// The press-effect targets as they were at Start, kept so that DeclarePopupStatus can restore
	/// them after clearing them.
	/// </summary>
	GameObject btnGraphic_iap1;
	GameObject btnGraphic_iap2;
	GameObject btnGraphic_iap3;
	GameObject btnGraphic_iap4;
	GameObject btnGraphic_back;
	GameObject btnGraphic_freeCoins;
	
	public GameObject storeText;

	void OnEnable() {
		iapBtn1.inputAction += IapButton;
		iapBtn2.inputAction += IapButton;
		iapBtn3.inputAction += IapButton;
		iapBtn4.inputAction += IapButton;
		closeWindowBtn.inputAction += CloseWindowBtn;
		freeCoinsBtn.inputAction += FreeCoinsBtn;
		
		GlobalCameraInputHandler.SetEnabled(false);
		// Besides disabling global camera input, this clears the pending inputs of every camera
		// input handler, since the predicate matches all of them.
		GlobalCameraInputHandler.FindAll(obj => true).ForEach(obj => obj.ClearInputs());

		SessionHandler.onNewSession += HandleNewSession;

		FlurryHandler.SpaceDidReceiveAd += OnDidReceiveAd;
		FlurryHandler.SpaceDidFailToReceiveAd += OnDidReceiveAdFailed;
	}
	void OnDisable() {
		iapBtn1.inputAction -= IapButton;
		iapBtn2.inputAction -= IapButton;
		iapBtn3.inputAction -= IapButton;
		iapBtn4.inputAction -= IapButton;
		closeWindowBtn.inputAction -= CloseWindowBtn;
		freeCoinsBtn.inputAction -= FreeCoinsBtn;
		
		GlobalCameraInputHandler.SetEnabled(true);

		SessionHandler.onNewSession -= HandleNewSession;

		FlurryHandler.SpaceDidReceiveAd -= OnDidReceiveAd;
		FlurryHandler.SpaceDidFailToReceiveAd -= OnDidReceiveAdFailed;
	}
	protected override void Start() {
		base.Start();
		DontDestroyOnLoad(gameObject);

		adAvailable = false;

		// These must be captured before DeclarePopupStatus(false) at the end of Start, which
		// copies them back into the effects.
		btnGraphic_iap1 = effectButtonOnPress_iap1.goToEffectGS;
		btnGraphic_iap2 = effectButtonOnPress_iap2.goToEffectGS;
		btnGraphic_iap3 = effectButtonOnPress_iap3.goToEffectGS;
		btnGraphic_iap4 = effectButtonOnPress_iap4.goToEffectGS;
		btnGraphic_back = effectButtonOnPress_back.goToEffectGS;
		btnGraphic_freeCoins = effectButtonOnPress_freeCoins.goToEffectGS;
		// The alert coroutine runs on AlertsJH.instance, not on this window.
		AlertsJH.instance.StartCoroutine("TryTriggerAlertIenum", "IapWindowOpened");
		
		Tracking.TrackThis("ViewStore");
		
		DeclarePopupStatus(false);
	}
	
	public void RemoveStoreText() {
	}
	
	void HandleNewSession() {
		// The free-coins ad is fetched only when the flurryEnabled setting is on.
		if(GameSettings.instance.definition.flurryEnabled) FlurryHandler.FetchAd("Free Coins");
	}
	
	/// <summary>
	/// Setting goToEffectGS to null stops press effects while a popup covers the store; false
	/// restores the graphics saved in Start. The FreeCoinsPopup load callback passes true.
	/// </summary>
	public void DeclarePopupStatus(bool open) {
	
		popupOpen = open;
		
		if(open) {
			effectButtonOnPress_iap1.goToEffectGS = null;
			effectButtonOnPress_iap2.goToEffectGS = null;
			effectButtonOnPress_iap3.goToEffectGS = null;
			effectButtonOnPress_iap4.goToEffectGS = null;
			effectButtonOnPress_back.goToEffectGS = null;
			effectButtonOnPress_freeCoins.goToEffectGS = null;
		} else {
			effectButtonOnPress_iap1.goToEffectGS = btnGraphic_iap1;
			effectButtonOnPress_iap2.goToEffectGS = btnGraphic_iap2;
			effectButtonOnPress_iap3.goToEffectGS = btnGraphic_iap3;
			effectButtonOnPress_iap4.goToEffectGS = btnGraphic_iap4;
			effectButtonOnPress_back.goToEffectGS = btnGraphic_back;
			effectButtonOnPress_freeCoins.goToEffectGS = btnGraphic_freeCoins;
		}
		
		print("effectButtonOnPress_iap1 = "+effectButtonOnPress_iap1);
	}
	
	void IapButton(InputElement element, InputElement.InputAction action, IInput input) {
		// All four purchase buttons share this handler, which compares the sender to pick the
		// product id. The click sound plays even when purchases can't be made.
		if(!popupOpen && action == InputElement.InputAction.DOWN) {
			if(StoreManager.instance.CanMakePurchases()) {
				if(element == iapBtn1) {
					StoreManager.instance.MakePurchase(IapManager.instance.coinsSmallIdString);
				}
				if(element == iapBtn2) {
					StoreManager.instance.MakePurchase(IapManager.instance.coinsMediumIdString);
				}
				if(element == iapBtn3) {
					StoreManager.instance.MakePurchase(IapManager.instance.coinsBigIdString);
				}
				if(element == iapBtn4) {
					StoreManager.instance.MakePurchase(IapManager.instance.coinsMassiveIdString);
				}
			} else {
				Debug.LogWarning("Cannot make purchases for some reason");
			}
		
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	void CloseWindowBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(!popupOpen && action == InputElement.InputAction.DOWN) {
			Close();
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	void FreeCoinsBtn(InputElement element, InputElement.InputAction action, IInput input) {
		if(!popupOpen && action == InputElement.InputAction.DOWN) {
			// With both flags on and an ad received, FreeCoinsPopup opens unless one already
			// exists, and the store is marked as having a popup open. Otherwise the first enabled
			// service opens through PluginManager, or nothing opens. For example, with both flags
			// on but no ad received yet, the tapJoyEnabled branch runs.
			if(GameSettings.instance.definition.tapJoyEnabled && GameSettings.instance.definition.flurryEnabled && adAvailable) {
				if(WindowManager.defaultManager != null && WindowManager.defaultManager.getWindowOfType<FreeCoinsPopup>() == null) {
					WindowManager.defaultManager.LoadWindow<FreeCoinsPopup>("FreeCoinsPopup", delegate(FreeCoinsPopup window) {
						DeclarePopupStatus(true);
					});
				}
			} else if(GameSettings.instance.definition.tapJoyEnabled) {
				PluginManager.OpenTapjoy();
			} else if(GameSettings.instance.definition.flurryEnabled) {
				PluginManager.OpenFlurry();
			}
			Debug.LogWarning("Free coins button pressed");
			ButtonAndSlideOutSfx.PlaySound(ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS);
		}
	}
	
	void OnDidReceiveAd() {
		adAvailable = true;
	}
	
	void OnDidReceiveAdFailed() {
		adAvailable = false;
	}
}
