/*
 * Wraps the Vungle Android SDK in a single self-created GameObject. Start initialises the SDK with
 * the app ID from GameSettings, registers the "vungle" alert handler and spawns the remote action
 * handler. DisplayIncentivizedAd stores a currency ID and amount, and the view callback reports
 * them through onVideoEarnedEvent once enough of the video has been watched. Pause and resume are
 * forwarded to the SDK.
 */
using UnityEngine;

public class VungleHandler : StaticScript
{
    public delegate void VideoEarnedEvent(string currencyID, int amount);
    public static event VideoEarnedEvent onVideoEarnedEvent;

    private static VungleHandler instance;

    /// <summary>
    /// Set by the last DisplayIncentivizedAd call; the view callback reads these fields and does
    /// not clear them.
    /// </summary>
    private string currentCurrencyID = string.Empty;
    
    private int currentAmount = 0;

    public static void Init ()
    {
        if(instance == null)
        {           
            instance = new GameObject().AddComponent<VungleHandler>();
        }
    }

    
    // Use this for initialization
    void Start ()
    {
        gameObject.name = "VungleHandler";
        
        VungleAndroid.init(GameSettings.instance.buildSettings.vungle.appId);
        
        AlertHandlerVungle handler = new AlertHandlerVungle();
        Alerts.AddHandler ("vungle",handler);
        
        new GameObject("VungleRemoteActionHandler").AddComponent<VungleRemoteActionHandler>();
    }

    
    
    void OnDisable ()
    {
        VungleAndroidManager.onVungleAdStartEvent -= HandleVungleAndroidManageronAdStartEvent;
        VungleAndroidManager.onVungleAdEndEvent -= HandleVungleAndroidManageronAdEndEvent;
        VungleAndroidManager.onVungleViewEvent -= HandleVungleAndroidManageronVungleViewEvent;
        
    }
    
    void OnEnable ()
    {       
        VungleAndroidManager.onVungleAdStartEvent += HandleVungleAndroidManageronAdStartEvent;
        VungleAndroidManager.onVungleAdEndEvent += HandleVungleAndroidManageronAdEndEvent;
        VungleAndroidManager.onVungleViewEvent += HandleVungleAndroidManageronVungleViewEvent;
    }

    /// <summary>
    /// Forwards app pause and resume to the SDK.
    /// </summary>
    void OnApplicationPause (bool isPause)
    {
        if(isPause)
        {
            VungleAndroid.onPause();
        }
        else
        {
            VungleAndroid.onResume();
        }
    }



    
    void HandleVungleAndroidManageronAdStartEvent ()
    {
    }
    
    void HandleVungleAndroidManageronAdEndEvent ()
    {
    }
    
    /// <summary>
    /// Rewards only above 80% watched: with a length of 30, watching 25 passes the 24 threshold,
    /// but exactly 24 does not.
    /// </summary>
    void HandleVungleAndroidManageronVungleViewEvent (double watched,double length)
    {
        if(watched > length * 0.8f)
        {
            if(onVideoEarnedEvent != null)
            {
                onVideoEarnedEvent(currentCurrencyID,currentAmount);
            }
        }
    }


    
    public static void DisplayAd()
    {
        
        VungleAndroid.displayAdvert();

                
    }
    
    /// <summary>
    /// The overloads chain down to the full form, with defaults of no close button, the name
    /// "Video", an empty currency ID and an amount of 0.
    /// </summary>
    public static void DisplayIncentivizedAd()
    {
        DisplayIncentivizedAd(false);
    }
    
    public static void DisplayIncentivizedAd(string name)
    {
        DisplayIncentivizedAd(false,name);
    }
    
    public static void DisplayIncentivizedAd(bool showCloseButton)
    {
        DisplayIncentivizedAd(showCloseButton,"Video");
    }
    
    public static void DisplayIncentivizedAd(bool showCloseButton, string name)
    {
        DisplayIncentivizedAd(showCloseButton,name,string.Empty,0);
    }
    /// <summary>
    /// Needs Init to have run; if instance is null, the first assignment throws.
    /// </summary>
    public static void DisplayIncentivizedAd(bool showCloseButton, string name, string currencyID, int amount)
    {
        instance.currentCurrencyID = currencyID;
        instance.currentAmount = amount;
        
        VungleAndroid.displayIncentivizedAdvert(showCloseButton,name);
    }
    
    
    public static bool CheckIfAdIsAvailable()
    {
        return VungleAndroid.isVideoAvailable();
    }

    
}
