/*
 * Sets up Chartboost on Android as a single self-created GameObject. Init makes that object once,
 * and its Start reads the app ID and signature from GameSettings. Start then caches more-apps and
 * the "games" interstitial, registers one alert handler under two alert types and spawns the
 * matching remote action handler. SDK events are subscribed only while the component is enabled.
 * When the more-apps view finishes, its content is cached again.
 */
using UnityEngine;

public class ChartboostHandler : StaticScript
{

    private static ChartboostHandler instance;

    /// <summary>
    /// Repeated calls do nothing once the instance exists.
    /// </summary>
    public static void Init ()
    {
        if(instance == null)
        {           
            // The new object's Start runs later, so the SDK is initialised after Init returns, not
            // during it.
            instance = new GameObject().AddComponent<ChartboostHandler>();
        }
    }

    // Use this for initialization
    void Start ()
    {
        gameObject.name = "ChartboostHandler";

        ChartBoostAndroid.init(GameSettings.instance.buildSettings.chartboost.appID, GameSettings.instance.buildSettings.chartboost.appSignature, true);
        ChartBoostAndroid.cacheMoreApps();
        ChartBoostAndroid.cacheInterstitial("games");

        // One handler instance serves both alert types; ChartboostRemoteActionHandler maps
        // "chartboost" to more-apps and "chartboostinter" to the interstitial.
        AlertHandlerChartboost handler = new AlertHandlerChartboost();
        Alerts.AddHandler ("chartboost",handler);
        Alerts.AddHandler ("chartboostinter",handler);

        new GameObject("ChartboostRemoteActionHandler").AddComponent<ChartboostRemoteActionHandler>();
    }

    private void OnEnable()
    {
        SessionHandler.onNewSession += OnNewSession;

        ChartBoostAndroidManager.didFinishMoreAppsEvent += HandleChartBoostdidFinishMoreAppsEvent;
        ChartBoostAndroidManager.didFinishInterstitialEvent += HandleChartBoostdidFinishInterstitialEvent;
        ChartBoostAndroidManager.didShowInterstitialEvent += HandledidShowInterstitialEvent;
        
    }

    private void OnDisable()
    {
        SessionHandler.onNewSession -= OnNewSession;

        ChartBoostAndroidManager.didFinishMoreAppsEvent -= HandleChartBoostdidFinishMoreAppsEvent;
        ChartBoostAndroidManager.didFinishInterstitialEvent -= HandleChartBoostdidFinishInterstitialEvent;
        ChartBoostAndroidManager.didShowInterstitialEvent -= HandledidShowInterstitialEvent;
    }

    private void OnNewSession()
    {
        
    }

    void HandleChartBoostdidFinishInterstitialEvent (string obj)
    {
    }

    void HandledidShowInterstitialEvent (string obj)
    {

    }

    /// <summary>
    /// Caches again so the next showMoreApps call has content ready.
    /// </summary>
    void HandleChartBoostdidFinishMoreAppsEvent (string obj)
    {
        ChartBoostAndroid.cacheMoreApps();
    }
}
