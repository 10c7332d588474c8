/*
 * Turns remote actions into Flurry interstitial calls right away: "flurry" displays an ad and
 * "flurryFetch" prefetches one. The payload names the ad space, and "None" is used when the
 * payload is null.
 */
using UnityEngine;

public class FlurryRemoteActionHandler : StaticScript
{
    private void OnEnable()
    {
        RemoteActionManager.onRemoteAction += HandleRemoteActionManageronRemoteAction;
    }

    private void OnDisable()
    {
        RemoteActionManager.onRemoteAction -= HandleRemoteActionManageronRemoteAction;
    }
    
    private void HandleRemoteActionManageronRemoteAction (RemoteAction action)
    {
        if(action.type == "flurry")
        {
            // Calls the SDK directly rather than FlurryHandler.DisplayAd, so isShowing stays unset
            // and no reward fires when this ad closes.
            FlurryAndroid.displayAd(action.payload ?? "None",FlurryAdPlacement.FLURRY_AD_PLACEMENT_INTERSTITIAL,1000);

        }
        else if(action.type == "flurryFetch")
        {
            FlurryAndroid.fetchAdsForSpace(action.payload ?? "None",FlurryAdPlacement.FLURRY_AD_PLACEMENT_INTERSTITIAL);
        }
    }
}
