/*
 * Singleton that holds the build settings and the game settings definition, and refreshes that
 * definition from a remote endpoint. Init fetches or creates the instance and starts each service
 * handler whose Android settings are valid. A refresh runs at Start and on each new session. When
 * the network is reachable, a coroutine posts the additional properties plus an auth key and
 * applies a response that decodes as a JSON object. Either way, OnSettingsUpdated then reapplies
 * the definition, saves PlayerPrefs and raises gameSettingsUpdated.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameSettings : StaticScript {

	public static GameSettings instance;

	public static event Action gameSettingsUpdated;

	public static readonly Dictionary<string, string> additionalProperties = new Dictionary<string, string>();

	public BuildPack buildSettings;

	public GameSettingsDefinition definition;

	public bool useDebugSettings = true;

	public string apiLocation = "https://settings.example/";

	private bool isLoadingSettings = false;

	private DateTime lastUpdate = DateTime.Now;

	/// <summary>
	/// This is the time since the last successfully decoded download, or since the object was
	/// created if no download has succeeded.
	/// </summary>
	public double secondsSinceLastUpdate{
		get{ return (DateTime.Now - lastUpdate).TotalSeconds; }
	}

	//SOUND
	public static bool soundOn
	{
		// Sound defaults to on (stored as 1) when nothing is saved; the setter also applies the
		// value to the global listener volume.
		get{ return PlayerPrefs.GetInt("GameSettings_SoundOn", 1) == 1; }
		set{ AudioListener.volume = value ? 1 : 0; PlayerPrefs.SetInt("GameSettings_SoundOn", value?1:0); }
	}

	public static void Init(){
		// The prefab is instantiated only while playing; in the editor the resource asset itself
		// is used.
		if(instance==null) instance = ResourceScriptManager.GetInstance<GameSettings>(Application.isPlaying);
		if(instance.buildSettings.tapjoy.IsValid()) TapjoyHandler.Init();
		if(instance.buildSettings.chartboost.IsValid()) ChartboostHandler.Init();
		if(instance.buildSettings.flurry.IsValid()) FlurryHandler.Init();
		if(instance.buildSettings.vungle.IsValid()) VungleHandler.Init();
		AudioListener.volume = soundOn ? 1f : 0f;
	}

	public void SetBuildSettings(BuildPack sett){
		this.buildSettings = sett; 
	}

	public BuildPack GetBuildSettings(){
		return buildSettings;
	}

	protected override void Awake(){
		base.Awake();
		definition.UpdateJSON();
		this.name = "GameSettings";
	}

	void Start(){
		RefreshGameSettings();
	}

	void OnView(){
		RefreshGameSettings();
	}

	void OnSettingsUpdated(){
		definition.UpdateJSON();
		PlayerPrefs.Save();
		if(gameSettingsUpdated!=null) gameSettingsUpdated();
	}

	public void RefreshGameSettings(){
		// When offline, the existing definition is reapplied and listeners still receive the
		// update event.
		if(Application.internetReachability != NetworkReachability.NotReachable) { 
			StartCoroutine(LoadGameSettings()); 
		}else{
			OnSettingsUpdated();
		}
	}

	private IEnumerator LoadGameSettings()
	{
		// Blocks overlapping requests: a call made while a request is in flight ends without doing
		// anything.
		if (isLoadingSettings == false) {
			isLoadingSettings = true;

			WWWForm form = new WWWForm();
			AuthWWWForm authForm = new AuthWWWForm(form);
			
			foreach(KeyValuePair<string,string> prop in additionalProperties){
				authForm.Add(prop.Key, prop.Value);
			}
			// The auth key is added after the extra properties, and the request URL is apiLocation
			// followed by the game name.
			authForm.AddAuthKey(instance.buildSettings.projectKey);
			WWW www = new WWW (apiLocation + GetBuildSettings().gameName, form);
			yield return www;

			try{
				if(www.error == null) {

					// A JSON array makes this cast throw, and the catch below swallows it, so the
					// previous definition stays in place.
					IDictionary result = (IDictionary)MiniJSON.jsonDecode(www.text);

					if(MiniJSON.lastDecodeSuccessful() && result != null)
					{
						definition.UpdateJSON(www.text);
						lastUpdate = DateTime.Now;
					}
				}
			}catch(Exception e){}

			// Runs after failed requests and bad responses too, so listeners are notified whatever
			// the outcome.
			OnSettingsUpdated();
			isLoadingSettings = false;
		}
	}

	#region Callbacks
	void OnEnable(){
		// Subscribes to new-session events so that settings are fetched again whenever a new
		// session begins.
		SessionHandler.Init();
		SessionHandler.onNewSession += OnView;
	}

	void OnDisable() {
		SessionHandler.onNewSession -= OnView;
	}
	#endregion
}
