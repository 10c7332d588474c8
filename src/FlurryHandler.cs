/*
 * Runs Flurry analytics sessions and interstitial ads on Android from a single self-created
 * GameObject. Start begins the first session itself, and later sessions come through
 * SessionHandler.onNewSession. Each session start also prefetches an ad for adSpace. DisplayAd
 * stores a pending currency reward, and that reward goes out through onVideoEarnedEvent when the
 * ad closes. The SDK's receive and fail callbacks are passed on through static events.
 */
using UnityEngine;

public class FlurryHandler : StaticScript
{
    /// <summary>
    /// Static ad space that is prefetched at every session start; it is empty until set elsewhere.
    /// </summary>
    public static string adSpace = string.Empty;
    
    public delegate void VideoEarnedEvent(string currencyID, int amount);
    public static event VideoEarnedEvent onVideoEarnedEvent;

    private static FlurryHandler instance;

    /// <summary>
    /// Static, so the first-session state is kept across instances; this prevents ending a session
    /// before one has started.
    /// </summary>
    private static bool isFirstSession = true;

    private string currentCurrencyID = string.Empty;

    private int currentAmount = 0;

    /// <summary>
    /// Set only by DisplayAd; the close callback grants a reward only while it is true.
    /// </summary>
    private bool isShowing = false;

    /// <summary>
    /// Parameterless relays of the SDK's space receive and fail callbacks, with the space string
    /// dropped.
    /// </summary>
    public static event System.Action SpaceDidReceiveAd;
    public static event System.Action SpaceDidFailToReceiveAd;

    public static void Init ()
    {
        if(instance == null)
        {           
            instance = new GameObject().AddComponent<FlurryHandler>();
        }
    }

   
    void Start ()
    {
        gameObject.name = "FlurryHandler";

        // Starts the first session directly; later sessions arrive through the handler subscribed
        // in OnEnable.
        OnNewSession ();

        AlertHandlerFlurry handler = new AlertHandlerFlurry();
        Alerts.AddHandler ("flurry",handler);

        new GameObject("FlurryRemoteActionHandler").AddComponent<FlurryRemoteActionHandler>();
    }



    void OnDisable ()
    {
        SessionHandler.onNewSession -= OnNewSession;
        
        FlurryAndroidManager.onAdClosedEvent -= HandleFlurryAndroidManageronAdClosedEvent;
        FlurryAndroidManager.adAvailableForSpaceEvent -= HandleFlurryAndroidManageradAvailableForSpaceEvent;
        FlurryAndroidManager.adNotAvailableForSpaceEvent -= HandleFlurryAndroidManageradNotAvailableForSpaceEvent;
        FlurryAndroidManager.onRenderFailedEvent -= HandleFlurryAndroidManageronRenderFailedEvent;
        FlurryAndroidManager.spaceDidReceiveAdEvent -= HandleSpaceDidReceiveAdEvent;
        FlurryAndroidManager.spaceDidFailToReceiveAdEvent -= HandleSpaceDidFailToReceiveAdEvent;
    }

    void OnEnable ()
    {
        SessionHandler.onNewSession += OnNewSession;

        FlurryAndroidManager.onAdClosedEvent += HandleFlurryAndroidManageronAdClosedEvent;
        FlurryAndroidManager.adAvailableForSpaceEvent += HandleFlurryAndroidManageradAvailableForSpaceEvent;
        FlurryAndroidManager.adNotAvailableForSpaceEvent += HandleFlurryAndroidManageradNotAvailableForSpaceEvent;
        FlurryAndroidManager.onRenderFailedEvent += HandleFlurryAndroidManageronRenderFailedEvent;
        FlurryAndroidManager.spaceDidReceiveAdEvent += HandleSpaceDidReceiveAdEvent;
        FlurryAndroidManager.spaceDidFailToReceiveAdEvent += HandleSpaceDidFailToReceiveAdEvent;
    }

    private void OnNewSession()
    {
        // Ends the previous session before starting a new one, except on the very first call.
        if(!isFirstSession)
        {
            FlurryAndroid.onEndSession();
        }

        isFirstSession = false;

        FlurryAndroid.setContinueSessionMillis(180);
        bool testAdMode = false;
        FlurryAndroid.onStartSession (GameSettings.instance.buildSettings.flurry.appKey,true,testAdMode);

        // Prefetches the configured space so that a later DisplayAd has an ad ready.
        FetchAd (FlurryHandler.adSpace);
    }

    /// <summary>
    /// Fires the reward only for ads opened through DisplayAd: DisplayAd("x","Gems",5) followed by
    /// a close gives ("Gems",5). The one-argument overload gives ("",0). The flag is cleared after
    /// every close.
    /// </summary>
    void HandleFlurryAndroidManageronAdClosedEvent (string obj)
    {
        if(isShowing)
        {
            if(onVideoEarnedEvent != null)
            {
                onVideoEarnedEvent(currentCurrencyID,currentAmount);
            }
        }

        isShowing = false;
    }

    void HandleFlurryAndroidManageronRenderFailedEvent (string obj)
    {
    }

    void HandleFlurryAndroidManageradNotAvailableForSpaceEvent (string obj)
    {
    }

    void HandleFlurryAndroidManageradAvailableForSpaceEvent (string obj)
    {
    }
        
    void HandleSpaceDidReceiveAdEvent (string obj)
    {
        if(SpaceDidReceiveAd != null)
        {
            SpaceDidReceiveAd();
        }
    }

    void HandleSpaceDidFailToReceiveAdEvent (string obj)
    {
        if(SpaceDidFailToReceiveAd != null)
        {
            SpaceDidFailToReceiveAd();
        }
    }

    /// <summary>
    /// Sets the SDK user ID and also attaches it as a "userId" cookie.
    /// </summary>
    public static void SetUserID(string userId)
    {
        FlurryAndroid.setUserID(userId);
        FlurryAndroid.addUserCookie("userId",userId);
    }

    /// <summary>
    /// Displays the ad in specified space.
    /// </summary>
    /// <param name="adSpace">Ad space.</param>
    public static void DisplayAd(string adSpace)
    {
        DisplayAd(adSpace,string.Empty,0);
    }

    /// <summary>
    /// Needs Init to have run; if instance is null, the first assignment throws.
    /// </summary>
    public static void DisplayAd(string adSpace, string currencyID, int amount)
    {
        instance.isShowing = true;
        instance.currentCurrencyID = currencyID;
        instance.currentAmount = amount;

        FlurryAndroid.displayAd (adSpace,FlurryAdPlacement.FLURRY_AD_PLACEMENT_INTERSTITIAL,1000);
    }


    public static void FetchAd(string adSpace)
    {
        FlurryAndroid.fetchAdsForSpace (adSpace,FlurryAdPlacement.FLURRY_AD_PLACEMENT_INTERSTITIAL);
    }
    /// <summary>
    /// Fires the reward event with fixed values and no ad, so listeners can be exercised.
    /// </summary>
    public static void TestCurrency()
    {
        if(onVideoEarnedEvent != null)
        {
            onVideoEarnedEvent("Potions",2);
        }
    }

  
    
}
