/*
 * Ties camera effects, air-brake drag, airtime scoring, coin rewards and unlock criteria to race
 * state. Timer's raceStarted and raceFinished events switch AirBrake and AirTimeCalculator on and
 * off, and AirTimeCalculator prices its airtime with a rate taken from RewardsForBeatingOpponents.
 * Camera trigger boxes hand a CameraSetup to CameraStateManager, which passes it to CarCameras on
 * its next Update, while ChangeFOV widens the view with speed. AiProgressCriteria and
 * DallenexRegisterCriteria are filled from JSON and test progress stored in PlayerPrefs.
 * JumpCarRemoteActionHandler turns server actions into window loads or coin grants.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;


/// <summary>
/// Shows this object's renderer only while a collider is inside its trigger; Awake hides it so it
/// starts invisible.
/// </summary>
public class ToggleObjectTrigger : MonoBehaviour
{
    #region Methods (3) 

    // Private Methods (3) 

    private void Awake()
    {
        renderer.enabled = false;
    }

    /// <summary>
    /// There is no count of colliders inside, so the first exit hides the renderer even if another
    /// collider is still in the trigger.
    /// </summary>
    private void OnTriggerEnter()
    {
        renderer.enabled = true;
    }

    private void OnTriggerExit()
    {
        renderer.enabled = false;
    }

    #endregion Methods
}

/// <summary>
/// Listens to RemoteActionManager.onRemoteAction only while enabled; the matching unsubscribe in
/// OnDisable stops a disabled or destroyed handler from being called.
/// </summary>
public class JumpCarRemoteActionHandler : StaticScript
{
    #region Methods (4) 

    // Private Methods (4) 

    private void OnEnable()
    {
        RemoteActionManager.onRemoteAction += HandleRemoteActionManageronRemoteAction;
    }

    private void OnDisable()
    {
        RemoteActionManager.onRemoteAction -= HandleRemoteActionManageronRemoteAction;
    }

    /// <summary>
    /// The two type checks are independent: "internal" opens a screen named by the payload and
    /// "coins" grants coins. Only the coins check lowers the case, so "Internal" matches nothing.
    /// </summary>
    private void HandleRemoteActionManageronRemoteAction(RemoteAction action)
    {

        if (action.type == "internal")
        {
            // Only these three window names are loaded in place; any other payload falls through.
            // While another window is loading the action is dropped, not queued.
            if (action.payload == "MainMenuWindow" || action.payload == "OptionsWindow" || action.payload == "StoreWindow")
            {
                if (!WindowManager.defaultManager.isLoading)
                {
                    WindowManager.defaultManager.LoadWindow<Window>(action.payload == "StoreWindow" ? "IapWindow" : action.payload, window =>
                    {
                    });
                }
            }

            // Both payloads load the same level, and only Multiplayer also sets the PlayerPrefs
            // flag. The HUD and game-over windows are closed first, and the level loads only in
            // the callback once the LoadingWindow is up.
            if (action.payload == "TrackSelectWindow" || action.payload == "Multiplayer")
            {
                if (!WindowManager.defaultManager.isLoading)
                {
                    if (action.payload == "Multiplayer")
                    {
                        PlayerPrefs.SetInt(PlayerPrefsStrings.OpenMultiplayerImmediate, 1);
                    }
                    // Neither the HUD nor the game-over window is always open, so each is closed only when found.
                    if (WindowManager.defaultManager.getWindowOfType<HudWindow>() != null)
                    {
                        WindowManager.defaultManager.getWindowOfType<HudWindow>().Close();
                    }
                    if (WindowManager.defaultManager.getWindowOfType<GameOverWindow>() != null)
                    {
                        WindowManager.defaultManager.getWindowOfType<GameOverWindow>().Close();
                    }

                    WindowManager.defaultManager.LoadWindow<LoadingWindow>("LoadingWindow", loadingWindow =>
                    {
                        Application.LoadLevel("TrackSelectWindow");
                    });
                }
            }
        }

        if (action.type.ToLower() == "coins")
        {
            Debug.Log("action.payload = " + action.payload);

            int coinsToAdd;

            // A payload that fails to parse, including one beyond int range such as "3000000000",
            // is logged and grants nothing. Parsed values are clamped to 1..1000000, so "0" or
            // "-5" grant 1 coin and "5000000" grants 1000000.
            if (int.TryParse(action.payload, out coinsToAdd))
            {
                Debug.Log("coinsToAdd (before clamp) = " + coinsToAdd);

                coinsToAdd = Mathf.Clamp(coinsToAdd, 1, 1000000);

                Debug.Log("coinsToAdd (before clamp) = " + coinsToAdd);

                CoinsManager.instance.AddExpendables(coinsToAdd);
            }
            else
            {
                Debug.Log("Cannot parse to an int: " + action.payload);
            }
        }
    }

    #endregion Methods
}

public class AiProgress : MonoBehaviour
{

    #region Properties (1)

    /// <summary>
    /// Finds the first track whose stored AI level is below 3 and returns that track index times 3
    /// plus its stored level. Example: track 1 stored 3 and track 2 stored 1 give 1*3+1 = 4. An
    /// unset key counts as below 3, so a fresh profile stops at track 0 and returns 0*3+0 = 0. With
    /// all six tracks at 3 the result is 5*3+3 = 18.
    /// </summary>
    public static int currentAiBeaten
    {
        get
        {
            int currentAiTrack = 0;

            //We're on track 1
            if (PlayerPrefs.GetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[0], 1) < 3)
            {
                currentAiTrack = 0;
            }
            //We're on track 2
            else if (PlayerPrefs.GetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[1], -1) < 3)
            {
                currentAiTrack = 1;
            }
            //We're on track 3
            else if (PlayerPrefs.GetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[2], -1) < 3)
            {
                currentAiTrack = 2;
            }
            //We're on track 4
            else if (PlayerPrefs.GetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[3], -1) < 3)
            {
                currentAiTrack = 3;
            }
            //We're on track 5
            else if (PlayerPrefs.GetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[4], -1) < 3)
            {
                currentAiTrack = 4;
            }
            //We're on track 6
            else if (PlayerPrefs.GetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[5], -1) < 3)
            {
                currentAiTrack = 5;
            }
            //We're on track 6 and we've beaten it
            else if (PlayerPrefs.GetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[5], -1) == 3)
            {
                currentAiTrack = 5;
            }

            return currentAiTrack * 3 + PlayerPrefs.GetInt(PlayerPrefsStrings.AiLevelUnlockedOnTrack[currentAiTrack], 0);
        }

    }

    #endregion Properties

}

/// <summary>
/// Holds the reward values set in the inspector. The arrays stay null until SetRewardsArray copies
/// the fields into them.
/// </summary>
public class RewardsForBeatingOpponents : MonoBehaviour
{
    
    #region Fields (30) 
    /// <summary>
    /// One reward per track for the Dallenex race. Track N goes to index N-1 of dallenexRewardsArray.
    /// </summary>
    public DefaultInt rewardForTrack1Dallenex;
    public DefaultInt rewardForTrack2Dallenex;
    public DefaultInt rewardForTrack3Dallenex;
    public DefaultInt rewardForTrack4Dallenex;
    public DefaultInt rewardForTrack5Dallenex;
    public DefaultInt rewardForTrack6Dallenex;
    public DefaultInt rewardForTrack7Dallenex;
    public DefaultInt rewardForTrack8Dallenex;
    [HideInInspector]
    public int[] dallenexRewardsArray;

    /// <summary>
    /// Five rewards per track, one for each AI opponent. Track N and opponent M go to
    /// aiRewardsArray[N-1, M-1].
    /// </summary>
    public DefaultInt rewardForTrack1Ai1;
    public DefaultInt rewardForTrack1Ai2;
    public DefaultInt rewardForTrack1Ai3;
    public DefaultInt rewardForTrack1Ai4;
    public DefaultInt rewardForTrack1Ai5;

    public DefaultInt rewardForTrack2Ai1;
    public DefaultInt rewardForTrack2Ai2;
    public DefaultInt rewardForTrack2Ai3;
    public DefaultInt rewardForTrack2Ai4;
    public DefaultInt rewardForTrack2Ai5;

    public DefaultInt rewardForTrack3Ai1;
    public DefaultInt rewardForTrack3Ai2;
    public DefaultInt rewardForTrack3Ai3;
    public DefaultInt rewardForTrack3Ai4;
    public DefaultInt rewardForTrack3Ai5;

    public DefaultInt rewardForTrack4Ai1;
    public DefaultInt rewardForTrack4Ai2;
    public DefaultInt rewardForTrack4Ai3;
    public DefaultInt rewardForTrack4Ai4;
    public DefaultInt rewardForTrack4Ai5;

    public DefaultInt rewardForTrack5Ai1;
    public DefaultInt rewardForTrack5Ai2;
    public DefaultInt rewardForTrack5Ai3;
    public DefaultInt rewardForTrack5Ai4;
    public DefaultInt rewardForTrack5Ai5;

    public DefaultInt rewardForTrack6Ai1;
    public DefaultInt rewardForTrack6Ai2;
    public DefaultInt rewardForTrack6Ai3;
    public DefaultInt rewardForTrack6Ai4;
    public DefaultInt rewardForTrack6Ai5;


    public DefaultInt rewardForTrack7Ai1;
    public DefaultInt rewardForTrack7Ai2;
    public DefaultInt rewardForTrack7Ai3;
    public DefaultInt rewardForTrack7Ai4;
    public DefaultInt rewardForTrack7Ai5;


    public DefaultInt rewardForTrack8Ai1;
    public DefaultInt rewardForTrack8Ai2;
    public DefaultInt rewardForTrack8Ai3;
    public DefaultInt rewardForTrack8Ai4;
    public DefaultInt rewardForTrack8Ai5;

    /// <summary>
    /// Indexed [track, opponent], both zero-based, 8 by 5.
    /// </summary>
    public int[,] aiRewardsArray;

    /// <summary>
    /// Multiplied by airtime in milliseconds in AirTimeCalculator to give pointsForAir.
    /// </summary>
    public DefaultFloat coinAirBonusPerMillisecond;

    public DefaultFloat coinTimeBonusPerMillisecond;

    #endregion Fields

    #region Properties (1) 

    public static RewardsForBeatingOpponents instance
    {
        get
        {
            // Fetched through ResourceScriptManager on every access; nothing is cached here.
            return ResourceScriptManager.GetInstance<RewardsForBeatingOpponents>();
        }
    }

    #endregion Properties

    #region Methods (1) 

    // Public Methods (1) 

    public void SetRewardsArray()
    {
        // Builds GameSettings on demand before the table is filled, so callers need not set it up
        // first.
        if (GameSettings.instance == null)
        {
            GameSettings.Init();
        }

        // Each call allocates new arrays, so earlier references keep the old values. Each
        // DefaultInt is stored as a plain int through its implicit conversion.
        aiRewardsArray = new int[8,5];//x number of levels for 8 races in one race series

        //track 1
        aiRewardsArray[0, 0] = rewardForTrack1Ai1;
        aiRewardsArray[0, 1] = rewardForTrack1Ai2;
        aiRewardsArray[0, 2] = rewardForTrack1Ai3;
        aiRewardsArray[0, 3] = rewardForTrack1Ai4;
        aiRewardsArray[0, 4] = rewardForTrack1Ai5;
        //track 2
        aiRewardsArray[1, 0] = rewardForTrack2Ai1;
        aiRewardsArray[1, 1] = rewardForTrack2Ai2;
        aiRewardsArray[1, 2] = rewardForTrack2Ai3;
        aiRewardsArray[1, 3] = rewardForTrack2Ai4;
        aiRewardsArray[1, 4] = rewardForTrack2Ai5;
        //track 3
        aiRewardsArray[2, 0] = rewardForTrack3Ai1;
        aiRewardsArray[2, 1] = rewardForTrack3Ai2;
        aiRewardsArray[2, 2] = rewardForTrack3Ai3;
        aiRewardsArray[2, 3] = rewardForTrack3Ai4;
        aiRewardsArray[2, 4] = rewardForTrack3Ai5;

        //track 4
        aiRewardsArray[3, 0] = rewardForTrack4Ai1;
        aiRewardsArray[3, 1] = rewardForTrack4Ai2;
        aiRewardsArray[3, 2] = rewardForTrack4Ai3;
        aiRewardsArray[3, 3] = rewardForTrack4Ai4;
        aiRewardsArray[3, 4] = rewardForTrack4Ai5;

        //track 5
        aiRewardsArray[4, 0] = rewardForTrack5Ai1;
        aiRewardsArray[4, 1] = rewardForTrack5Ai2;
        aiRewardsArray[4, 2] = rewardForTrack5Ai3;
        aiRewardsArray[4, 3] = rewardForTrack5Ai4;
        aiRewardsArray[4, 4] = rewardForTrack5Ai5;

        //track 6
        aiRewardsArray[5, 0] = rewardForTrack6Ai1;
        aiRewardsArray[5, 1] = rewardForTrack6Ai2;
        aiRewardsArray[5, 2] = rewardForTrack6Ai3;
        aiRewardsArray[5, 3] = rewardForTrack6Ai4;
        aiRewardsArray[5, 4] = rewardForTrack6Ai5;

        //track 7
        aiRewardsArray[6, 0] = rewardForTrack7Ai1;
        aiRewardsArray[6, 1] = rewardForTrack7Ai2;
        aiRewardsArray[6, 2] = rewardForTrack7Ai3;
        aiRewardsArray[6, 3] = rewardForTrack7Ai4;
        aiRewardsArray[6, 4] = rewardForTrack7Ai5;

        //track 8
        aiRewardsArray[7, 0] = rewardForTrack8Ai1;
        aiRewardsArray[7, 1] = rewardForTrack8Ai2;
        aiRewardsArray[7, 2] = rewardForTrack8Ai3;
        aiRewardsArray[7, 3] = rewardForTrack8Ai4;
        aiRewardsArray[7, 4] = rewardForTrack8Ai5;

        // One Dallenex reward per track, in track order.
        dallenexRewardsArray = new int[8];//one continuous car race per track
        dallenexRewardsArray[0] = rewardForTrack1Dallenex;
        dallenexRewardsArray[1] = rewardForTrack2Dallenex;
        dallenexRewardsArray[2] = rewardForTrack3Dallenex;
        dallenexRewardsArray[3] = rewardForTrack4Dallenex;
        dallenexRewardsArray[4] = rewardForTrack5Dallenex;
        dallenexRewardsArray[5] = rewardForTrack6Dallenex;
        dallenexRewardsArray[6] = rewardForTrack7Dallenex;
        dallenexRewardsArray[7] = rewardForTrack8Dallenex;



    }

    #endregion Methods

}

public class SaveAiGhostToTextAsset : MonoBehaviour
{ }

/// <summary>
/// Unlock test that compares AiProgress.currentAiBeaten with aIProgress using the operator string.
/// With the defaults of -1 and an empty operator, IsMet always returns false.
/// </summary>
public class AiProgressCriteria : ICriteria, IJSONEntity
{
    #region Fields (2)
    //  Public Fields (2) 

    //used by js
    public int aIProgress = -1;
    public string operatorValue = string.Empty;

    #endregion Fields

    #region Methods (4)

    // Public Methods (4) 

    public void Call()
    {
    }

    /// <summary>
    /// Only the five listed operators are handled; anything else, such as "==" or "!=", returns
    /// false. Example: aIProgress 6 with "&gt;=" is met once currentAiBeaten reaches 6.
    /// </summary>
    public bool IsMet()
    {
        if (operatorValue == "=")
        {
            return AiProgress.currentAiBeaten == aIProgress;
        }

        if (operatorValue == ">=")
        {
            return AiProgress.currentAiBeaten >= aIProgress;
        }

        if (operatorValue == "<=")
        {
            return AiProgress.currentAiBeaten <= aIProgress;
        }

        if (operatorValue == "<")
        {
            return AiProgress.currentAiBeaten < aIProgress;
        }

        if (operatorValue == ">")
        {
            return AiProgress.currentAiBeaten > aIProgress;
        }

        return false;
    }

    /// <summary>
    /// The JSON keys "AIProgress" and "operator" are written into the two fields by ref.
    /// </summary>
    public void PopulateFromJSON(JSONWrapper json)
    {
        json.Get("AIProgress", ref aIProgress);
        json.Get("operator", ref operatorValue);
    }

    /// <summary>
    /// Returns a new criteria on each call; its fields keep their defaults until PopulateFromJSON
    /// runs.
    /// </summary>
    public static AiProgressCriteria AiProgressCriteriaFunction()
    {
        return new AiProgressCriteria();
    }

    #endregion Methods
}

public class AlertHandlerJH : MonoBehaviour
{
}

public class AlertsJH : MonoBehaviour
{


	private static AlertsJH _instance;

	/// <summary>
	/// Looks up the object named "AlertsJH" lazily and caches its component. Returns null while no
	/// such object exists, and the lookup runs again on the next access.
	/// </summary>
	public static AlertsJH instance
	{
		get
		{
			if (_instance == null && GameObject.Find("AlertsJH") != null)
			{
				_instance = GameObject.Find("AlertsJH").GetComponent<AlertsJH>();	
			}

			return _instance;
		}
	}

	#region Exposed Methods

	/// <summary>
	/// Calling this only creates the iterator. It must be run with StartCoroutine on an active
	/// MonoBehaviour for the one-second wait and the alert to happen.
	/// </summary>
	public IEnumerator TryTriggerAlertIenum(string stringToPass)
	{
		yield return new WaitForSeconds(1);
		TryTriggerAlert(stringToPass);
	}

	/// <summary>
	/// Fires an alert only when the GameSettings definition has a group for the string;
	/// GameSettings.instance must already exist.
	/// </summary>
	public static void TryTriggerAlert(string stringToPass)
	{
		AlertGroupDefinition alertGroupDefinition = new AlertGroupDefinition();
		if (GameSettings.instance.definition.GetAlert(ref alertGroupDefinition, stringToPass))
		{
			Alerts.TryTriggerAlert(alertGroupDefinition);
		}
	}


	#endregion
}

/// <summary>
/// To get this criteria working in steps, we have:
/// "    9.  hasEverSignedInToDallenex: 
///         
///         créer un critère sur profil: hasEverSignedInToDallenex
///         dés que le joueur se logge sur dallenex, on set le PlayerPrefs(PlayerPrefsStrings.hasEverSignedInToDallenex) à 1 et on rentre ce critère à 1"
/// </summary>
public class DallenexRegisterCriteria : ICriteria, IJSONEntity
{
    #region Fields (3) 

    //used by js
    public int dallenexRegisterCriteria = -1;

    #endregion Fields

    #region Properties (1) 

    /// <summary>
    /// Reads 0 while the key has never been stored.
    /// </summary>
    private int hasEverSignedInToDallenex
    {
        get
        {
            return PlayerPrefs.GetInt(PlayerPrefsStrings.hasEverSignedInToDallenex, 0);
        }
    }

    #endregion Properties

    #region Methods (4) 

    // Public Methods (4) 

    public void Call()
    {
    }

    public bool IsMet()
    {
        Debug.Log("dallenexRegisterCriteria = " + dallenexRegisterCriteria + "     hasEverSignedInToDallenex = " + hasEverSignedInToDallenex);
        // Met when the JSON value equals the stored flag, so 0 matches a profile that never signed
        // in. With the default -1 it is met only if -1 is stored.
        return (dallenexRegisterCriteria == hasEverSignedInToDallenex);
    }

    public void PopulateFromJSON(JSONWrapper json)
    {
        json.Get("DallenexRegisterCriteria", ref dallenexRegisterCriteria);
    }

    public static DallenexRegisterCriteria DallenexRegisterCriteriaFunction()
    {
        return new DallenexRegisterCriteria();
    }

    #endregion Methods
}

public class SoundOnCamera : MonoBehaviour
{

	#region Members
	public AudioClip boostLanded, boostMissed;
	#endregion

	#region Public Methods

	/// <summary>
	/// Plays boostLanded once, and only when sound is on and landedOnBoost is true; otherwise the
	/// method does nothing.
	/// </summary>
	public void PlayBoostSoundEffect(bool landedOnBoost)
	{
		if (StaticGlobalManager.soundOn)
		{
			if (landedOnBoost)
			{
				audio.PlayOneShot(boostLanded);
			}
		}

	}
	#endregion


}

public class CameraShake : MonoBehaviour
{
	public ChangeFOV changeFov;
	void Update () {

		print("shaking");
		// Each offset is added to the current position rather than to a rest position, so the
		// offsets build up from frame to frame while the component is enabled.
		float randomX = Random.Range(0.1f, -0.1f);
		float randomY = Random.Range(0.1f, -0.1f);
		transform.position += new Vector3(randomX , randomY ,0);
	}


}

public class CameraStateManager : MonoBehaviour
{
    #region Members (4)

    public CarCameras carCameras;

    public ChangeFOV changeFov;

    public CarScriptReferences carScriptReferences;


    public CameraSetup cameraSetup;

    /// <summary>
    /// Non-zero only during the first Update after a request.
    /// </summary>
    private float speedOfCameraChange;

    public bool triggersCanChangeCameraSetup = true;

    #endregion



    #region Unity Events
    void Start()
    {

	
    }

	
    void Update()
    {



        // The setup is pushed every frame. The speed is zeroed straight after, so a request's
        // transition speed reaches CarCameras exactly once and later frames pass 0.
        carCameras.SetCameraState(cameraSetup, speedOfCameraChange);
        speedOfCameraChange = 0;
    }

	#endregion

	#region Public Methods

	/// <summary>
	/// Requests are ignored while triggersCanChangeCameraSetup is false. Of several requests in one
	/// frame, the last one wins.
	/// </summary>
	public void RequestCameraSetupChange(CameraSetup cs, float speed) 
	{
		if (triggersCanChangeCameraSetup) 
		{
			cameraSetup = cs;

			speedOfCameraChange = speed;
		}
	}

	#endregion

}

/*
 * Changes the field of view each frame: 60 while the car is below 50 mph, then it follows the car speed.
 */
public class ChangeFOV : MonoBehaviour
{
	public float fovToChangeTo;

	float workingFovDifference;

	private Camera cam;

	public CarScriptReferences carScriptReferences;

	private void Awake()
	{
		cam = gameObject.GetComponent<Camera>(); 
		fovToChangeTo = 60.0f;
	}

	#region u events

	/// <summary>
	/// Runs only while racing and after the car scripts are declared. Above 50 mph the target rises
	/// 0.1 degrees per mph, so 90 mph gives 60 + 40*0.1 = 64. Lerp by deltaTime closes about 1/60
	/// of the gap per frame at 60 fps, and it stops once within 0.05 degrees. With no references
	/// assigned, the view snaps to 60.
	/// </summary>
	private void Update()
	{
		if (carScriptReferences) {

			if (carScriptReferences.scriptsDeclared && Timer.instance.racing) {
				if(carScriptReferences.car != null)
				{
					if(carScriptReferences.car.mphOfCar >= 50f)
					{
						fovToChangeTo = 60.0f + ((carScriptReferences.car.mphOfCar - 50)*0.10f);
					}
					else
					{
						fovToChangeTo = 60.0f;
					}
				}
				else
				{
					fovToChangeTo = 60.0f;
				}
				

				workingFovDifference = Mathf.Abs(cam.fieldOfView - fovToChangeTo);

				if (workingFovDifference > 0.05f) {
					cam.fieldOfView = Mathf.Lerp (cam.fieldOfView, fovToChangeTo, Time.deltaTime);

				}
			}
		} else 
		{
			cam.fieldOfView = 60.0f;
		}
	}
	#endregion

	public void ResetFieldOfView()
	{
	}

	public void Boosting()
	{
	}
}

public class FakeButtons : MonoBehaviour
{
    #region Members (4)
    
    
    
    public bool displayFakeStuff;
    
    private int carNumber;
    
    #endregion

}

/*
 * Attach this script to the gameObject you want to rotate the camera around (ie. right hand dash in car select)
 */
public class RotateCamera : MonoBehaviour
{
	#region Members (4)
	public Transform rotateAroundPos;

	public float speed;//0.3 for right dash camera

	public DragRotate dragRotate;

	public BoughtCarCamEffect boughtCarCamEffect;
	#endregion
	#region u events

	/// <summary>
	/// Orbits rotateAroundPos about world up at speed degrees per second, except while dragRotate
	/// allows free rotation. Inside FixedUpdate, Time.deltaTime returns the fixed step.
	/// </summary>
	void FixedUpdate() 
    {
        if (!dragRotate.allowFreeRotation) {
			transform.RotateAround(rotateAroundPos.position, Vector3.up, speed * Time.deltaTime);
		}
	}

	/// <summary>
	/// Aims at the target in LateUpdate, after this frame's movement, so the view ends each frame
	/// on dragRotate.target.
	/// </summary>
	void LateUpdate()
	{
		transform.LookAt(dragRotate.target);
	}

	#endregion
        
    public void SetCameraBackToStartingDistance()
    {
    }
        
}

/* 
 * attach this script to a camera with a projectionmatrix obliqness shader
 * SetObliqueness is from Unity blog: http://blogs.unity3d.com/2011/03/29/fun-with-shaders-and-null-space/
 * 
 */
public class SetCameraObliqueness : MonoBehaviour
{

	#region Members
	public float horizObl1;
	public float vertObl1;



	#endregion


	// Update is called once per frame
	void Update ()
	{
		// Reapplied every frame, so inspector changes take effect while playing.
		SetObliqueness(horizObl1, vertObl1);
	}		





	/// <summary>
	/// Sets the obliqueness of the camera projection matrix.
	/// Taken from Unity Blog: http://blogs.unity3d.com/2011/03/29/fun-with-shaders-and-null-space/
	/// For a projection matrix, there are four degrees of freedom we’re allowed to manipulate. 
	/// However, the absolute distance to the viewing geometry in camera space is irrelevant as it just results in an apparent
	/// scale. So, we’re just left with three dimensions of freedom for the projection matrix. 
	/// The field of view, horizontal image shift (X skew) and vertical image shift (Y skew). Three degrees of freedom. 
	/// Three variables. 
	/// </summary>
	private void SetObliqueness(float horizObl, float vertObl)
	{
		// Copies the current matrix and changes only the two skew entries, [0,2] and [1,2], which
		// shift the image sideways and up or down. The other entries are left as read from the
		// camera.
		Matrix4x4 mat = camera.projectionMatrix;
		
		mat[0,2] = horizObl;
		mat[1,2] = vertObl;
		camera.projectionMatrix = mat;
	}





}

/// <summary>
/// Makes Start and Update run in the editor too, so the gizmo colour follows edits to cameraSetup.
/// </summary>
[ExecuteInEditMode]
public class SetCameraViewTrigger : MonoBehaviour
{
	#region Members
	public float speed = 2F;

	public CameraSetup cameraSetup;

	public CameraStateManager cameraStateManager;

	public GizmoColouredBox gizmoColouredBox;

	public bool drawCamCubes = true;// toggle camcubes in editor, editor false for on release build
	#endregion




	#region u events





	void OnTriggerEnter(Collider col)
    {
		// Reacts only to non-trigger colliders whose parent is named "PlayersCar", so the collider
		// must have a parent. The camera manager is found by object name once and then cached.
		if (col.isTrigger == false && col.transform.parent.name == "PlayersCar")
		{
			//lets grab the cameraStateManager!

			if (cameraStateManager == null && GameObject.Find ("MainCameraInTrackScene") != null) {
				cameraStateManager = GameObject.Find ("MainCameraInTrackScene").GetComponent<CameraStateManager>();
			}

			cameraStateManager.RequestCameraSetupChange(cameraSetup, speed);
		}
    }




	void Start()
    {
		ColourSetup();
    }

	void Update()
    {
		// In play mode the colour is set only once, in Start.
		if (!UnityEngine.Application.isPlaying)
        {
			ColourSetup();
        }
    }



	#endregion

	#region Private Helper Methods

	/// <summary>
	/// The checks all run in order, so a later match overwrites an earlier one. If NORMAL is the
	/// enum's zero value, it ends green rather than black.
	/// </summary>
	private void ColourSetup()
	{
		if (drawCamCubes)
		{
			if (cameraSetup == CameraSetup.CLOSE_CAM_FAR_TARGET)
			{
				gizmoColouredBox.color = Color.yellow;
			}
			if (cameraSetup == CameraSetup.EXTRA_CLOSE_CAM_FAR_TARGET)
			{
				gizmoColouredBox.color = Color.yellow;
			}

			if ( cameraSetup == CameraSetup.FRONT_NOSE)
			{
				gizmoColouredBox.color = Color.cyan;
			}

			if ( cameraSetup == CameraSetup.LOOKING_BACK)
			{
				gizmoColouredBox.color = Color.gray;
			}

			if (cameraSetup == CameraSetup.LOOKING_DOWN)
			{
				gizmoColouredBox.color = Color.blue;
			}

			if ( cameraSetup == default(CameraSetup))
			{
				gizmoColouredBox.color = Color.black;
			}

			if (cameraSetup == CameraSetup.NORMAL)
			{
				gizmoColouredBox.color = Color.green;
			}

			if ( cameraSetup == CameraSetup.STATIC_CAMERA)
			{
				gizmoColouredBox.color = Color.red;
			}

			if ( cameraSetup == CameraSetup.BIG_JUMP)
			{
				gizmoColouredBox.color = Color.magenta;
			}

			if ( cameraSetup == CameraSetup.EXTREME_JUMP)
			{
				gizmoColouredBox.color = Color.magenta;
			}



			if ( cameraSetup == CameraSetup.CAM_FAR_OUT_LOOKING_WIDE)
			{
				gizmoColouredBox.color = new Color(0.88f,0.34f,0.34f);
			}
		}
	}
	#endregion
}

public class AirBrake : MonoBehaviour
{
    #region Fields (7) 

    public bool canUseFakeBrakes;

    public bool applyFakeBrakes;

    /// <summary>
    /// While true, Update holds air-brake resistance whatever the other flags say.
    /// </summary>
    public bool startingBrakes = false;//gets set to true on every race by timer

    public AerodynamicResistance aerodynamicResistance;

    public CarSettings carSettings;

    public ParticleSystem ps1;

    public ParticleSystem ps2;

    /// <summary>
    /// The drag value Cx is reset to this whenever the brakes are released.
    /// </summary>
    private float resistanceNormal = 0.3f;

    #endregion Fields

    #region Unity Events

    /// <summary>
    /// Timer.instance must already exist when this component is enabled.
    /// </summary>
    void OnEnable()
    {
        Timer.instance.raceStarted += DisableStartingBrakes;
    }

    void OnDisable()
    {
        Timer.instance.raceStarted -= DisableStartingBrakes;

    }


    void Start()
    {
        startingBrakes = false;
    }

    /// <summary>
    /// Runs on raceStarted, releasing the hold and restoring normal drag at once.
    /// </summary>
    private void DisableStartingBrakes()
    {
        startingBrakes = false;
        aerodynamicResistance.Cx = resistanceNormal;
    }

    /// <summary>
    /// Cx is touched here only while fake brakes are allowed or starting brakes are held. Otherwise
    /// it keeps whatever BrakeInputReceived last set.
    /// </summary>
    void Update()
    {


		if (canUseFakeBrakes || startingBrakes) {
			if (applyFakeBrakes || startingBrakes) {
				
				aerodynamicResistance.Cx = carSettings.airBrakesResistance;
			} else {
				aerodynamicResistance.Cx = resistanceNormal;
			}
		}
    }

    #endregion Unity Events

    #region Public Methods

    /// <summary>
    /// Sets the drag at once and turns both particle emitters on or off with the input. When
    /// canUseFakeBrakes is true, Update may set Cx again in the same frame.
    /// </summary>
    public void BrakeInputReceived(bool requestingToUseAirBrakes)
    {
        if (requestingToUseAirBrakes)
        {
            aerodynamicResistance.Cx = carSettings.airBrakesResistance;
        }
        else
        {
            aerodynamicResistance.Cx = resistanceNormal;
        }

        ps1.enableEmission = requestingToUseAirBrakes;
        ps2.enableEmission = requestingToUseAirBrakes;
    }

    #endregion Public Methods

}

public class AirTimeCalculator : MonoBehaviour
{

	#region Members

	/// <summary>
	/// Adds up every airborne stretch while recording. StartSavingTimeInAir does not clear it.
	/// </summary>
	private float timeInAir = 0;

	public float pointsForAir = 0;

	private bool recordTimeInAir;

	[HideInInspector]
	public Car car;

	public bool inAirNow;

	#endregion



	#region Unity Events

	private static AirTimeCalculator _instance;
	
	private AirTimeCalculator() {}
	
	/// <summary>
	/// Finds the component on the object named "AirTimeCalculator(Clone)", the default name of an
	/// instantiated prefab, and caches it.
	/// </summary>
	public static AirTimeCalculator instance
	{
		get
		{
			if ( _instance == null )
			{
				_instance = GameObject.Find ("AirTimeCalculator(Clone)").GetComponent<AirTimeCalculator>();
			}
			return _instance;
		}
	}

	void OnEnable()
	{
		Timer.instance.raceStarted += StartSavingTimeInAir;
		Timer.instance.raceFinished += StopSavingTimeInAir;
	}
	
	void OnDisable()
	{
		Timer.instance.raceStarted -= StartSavingTimeInAir;
		Timer.instance.raceFinished -= StopSavingTimeInAir;
	}


	void StartSavingTimeInAir()
	{
		recordTimeInAir = true;
	}

	/// <summary>
	/// The finish time and gotToFinishLine arguments are ignored; only the recording stops.
	/// </summary>
	void StopSavingTimeInAir(float time, bool gotToFinishLine)
	{
		recordTimeInAir = false;

	}


	void Update()
	{
		if (recordTimeInAir && car != null)
		{
            // The car counts as airborne while it can neither steer nor drive. Example: a 1.5 s
            // total at a rate of 0.01 gives 1500*0.01 = 15 points.
            if (!car.canSteer && !car.canDrive)
			{
				    inAirNow = true;
				timeInAir = timeInAir + Time.deltaTime;
					
				pointsForAir = timeInAir * 1000 * RewardsForBeatingOpponents.instance.coinAirBonusPerMillisecond;
			}
			else
            {
                inAirNow = false;
            }
		}
	}

  








	#endregion
}
