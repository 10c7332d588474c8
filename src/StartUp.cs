/*
 * Runs the game's one-time setup when the first Startup object wakes: settings, store products,
 * alert handling, criteria, the long-lived audio and helper objects, the client API and its
 * overlay. A static flag makes any later Startup destroy its own object, so this setup runs once
 * per app run. Start then seeds PlayerPrefs defaults for a new player, and a session handler logs
 * each new session.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using ZenroRa;

public class Startup : StaticScript
{
    private static bool hasStarted = false;
	public static bool testingLongTrackStatic; 
	public bool testingLongTrack;
	public bool profileTextures;
	public bool addTestCoins;

	public TextureProfiler textureProfiler;

    protected override void Awake()
    {
        base.Awake();

        // hasStarted is static, so it survives scene loads; a second copy destroys itself before
        // doing any setup.
        if (hasStarted)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }
        hasStarted = true;

        GameSettings.Init(); // needs to be done before everything else
        PlayerPrefsStrings.SetStrings();
		
		// The four coin packs' IDs are read from IapManager and registered with the store in this
		// order.
		List<StoreProduct> products = new List<StoreProduct>();
		products.Add(new StoreProduct(IapManager.instance.coinsSmallIdString));
		products.Add(new StoreProduct(IapManager.instance.coinsMediumIdString));
		products.Add(new StoreProduct(IapManager.instance.coinsBigIdString));
		products.Add(new StoreProduct(IapManager.instance.coinsMassiveIdString));
		
		StoreManager.instance.Init(products);

        // add alerts manager
        GameObject alerts = new GameObject();
        alerts.AddComponent<AlertsJH>().gameObject.AddComponent<StaticScript>();
        alerts.name = "AlertsJH";

        Alerts.AddHandler("internal", new MyAlertHandler());

		// configure dallenex criteria
		Criteria.AddCriteria("AiProgressCriteria", new Criteria.criteriaFactory(AiProgressCriteria.AiProgressCriteriaFunction));

		Criteria.AddCriteria("DallenexRegisterCriteria", new Criteria.criteriaFactory(DallenexRegisterCriteria.DallenexRegisterCriteriaFunction));


		// Exposes the inspector value through a static field.
		testingLongTrackStatic = testingLongTrack;
		

			GameObject playCounterGo = new GameObject();
			playCounterGo.AddComponent<DallenexPlayCounter>().gameObject.AddComponent<StaticScript>();
			playCounterGo.name = "DallenexPlayCounter";

		GameObject musicGo = new GameObject();
        Music music = musicGo.AddComponent<Music>();
        music.gameObject.AddComponent<StaticScript>();
        musicGo.name = "Music";

        // Music gets a clip only when a MusicReference object is in the scene; looping is switched
        // on either way.
        if (GameObject.Find("MusicReference") != null) music.audio.clip = GameObject.Find("MusicReference").GetComponent<MusicReference>().audioClip;

        music.audio.loop = true;

		
		GameObject btnSlideOutSfxGo = new GameObject();
		btnSlideOutSfxGo.AddComponent<AudioSource>();
		ButtonAndSlideOutSfx btnSlideOutSfx = btnSlideOutSfxGo.AddComponent<ButtonAndSlideOutSfx>();
		btnSlideOutSfx.gameObject.AddComponent<StaticScript>();
		btnSlideOutSfxGo.name = "ButtonAndSlideOutSfxGo";
		
		// Each sound is copied to its static field only when the references object exists;
		// otherwise the statics keep their current values.
		if (GameObject.Find("ButtonAndSlideOutSfxGoReferences") != null) ButtonAndSlideOutSfx.btnSoundStatic = GameObject.Find("ButtonAndSlideOutSfxGoReferences").GetComponent<ButtonAndSlideOutSfxGoReferences>().btnSound;
		if (GameObject.Find("ButtonAndSlideOutSfxGoReferences") != null) ButtonAndSlideOutSfx.slideOutSoundStatic = GameObject.Find("ButtonAndSlideOutSfxGoReferences").GetComponent<ButtonAndSlideOutSfxGoReferences>().slideOutSound;
		
		JumpCarRemoteActionHandler remote = new GameObject {name = "JumpCarRemoteActionHandler"}.AddComponent<JumpCarRemoteActionHandler>();

		Notifications.instance.Init(); // push registration: GCMNotifications registers in its Start

		// The client API is initialised before DallenexOverlay.Init receives
		// JumpCarExtension.instance and its buttons are added.
		DallenexClientAPI.Init(GameSettings.instance.buildSettings.dallenex.projectId, 18, "DALLENEX_SECRET_PLACEHOLDER");
		
		DallenexOverlay.Init(JumpCarExtension.instance);
		DallenexOverlay.AddButton<DallenexOverlayWelcomeView>(new GeekSpriteReference("DallenexGeekSprites", "Icon_Home"), DallenexMenu.ButtonType.ShowOnLogout);
		DallenexOverlay.AddButton<DallenexOverlayLeaderboardView>(new GeekSpriteReference("DallenexGeekSprites","Icon_Leaderboard_World"), DallenexMenu.ButtonType.ShowOnLogin);
		DallenexOverlay.AddButton<DallenexOverlayAccountView>(new GeekSpriteReference("DallenexGeekSprites","Icon_Account"), DallenexMenu.ButtonType.ShowOnLogin);
        
		if (profileTextures) {
			// Runs ProfileTextures with a one-second interval.
			StartCoroutine("ProfileTextures", 1f);
		}
		
		// Sound is on only when the stored value is 1; with no stored value it defaults to on.
		StaticGlobalManager.soundOn = (PlayerPrefs.GetInt(PlayerPrefsStrings.Sound, 1) == 1);
		
		GameObject tapjoyCoinsObject = new GameObject ();
		TapjoyCoinsChecker tapjoyCoinsChecker = tapjoyCoinsObject.AddComponent<TapjoyCoinsChecker> ();
		tapjoyCoinsChecker.gameObject.AddComponent<StaticScript>();
		tapjoyCoinsObject.name = "TapjoyCoinsChecker";
    }

	/// <summary>
	/// Each default is written only when its key is missing, so existing progress is never
	/// overwritten: track 0 unlocked, AI level 0 on track 0, car 0 unlocked and 10 fuel.
	/// </summary>
	void Start()
	{
		if (!PlayerPrefs.HasKey(PlayerPrefsStrings.UnlockedTrack[0]))
		{
			PlayerPrefs.SetInt(PlayerPrefsStrings.UnlockedTrack[0], 1);
		}

		if (!PlayerPrefs.HasKey(PlayerPrefsStrings.AiLevelUnlockedOnTrack[0]))
		{
			PlayerPrefs.SetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[0], 0);
		}

		//own type/car and upgrades
		if (!PlayerPrefs.HasKey(PlayerPrefsStrings.UnlockedCar[0]))
		{
			PlayerPrefs.SetInt(PlayerPrefsStrings.UnlockedCar[0], 1);
		}
		if (!PlayerPrefs.HasKey(PlayerPrefsStrings.Fuel))
		{
			PlayerPrefs.SetInt(PlayerPrefsStrings.Fuel, 10);
		}
	}
	
	
	
	void OnEnable() {
		SessionHandler.onNewSession += OnNewSession;
	}

	void OnDisable() {
		SessionHandler.onNewSession -= OnNewSession;
	}
	
	void OnNewSession() {
            Tracking.TrackThis("OpenApp");
    }
	
	/// <summary>
	/// Loops with no exit, profiling textures once every delayToUpdate seconds for as long as the
	/// coroutine runs.
	/// </summary>
	IEnumerator ProfileTextures(float delayToUpdate) {
		while (true) {
			textureProfiler.Profile();
			yield return new WaitForSeconds(delayToUpdate);
		}
	}
}
