/*
 * While enabled, it listens for remote actions and runs a coroutine for each one. After 0.1
 * seconds the coroutine shows more-apps for "chartboost" or the "games" interstitial for
 * "chartboostinter"; it ignores any other type.
 */
using UnityEngine;
using System.Collections;

public class ChartboostRemoteActionHandler : StaticScript
{
    private void OnEnable()
    {
        RemoteActionManager.onRemoteAction += HandleRemoteActionManageronRemoteAction;
    }

    void HandleRemoteActionManageronRemoteAction (RemoteAction action)
    {
        // Each action gets its own coroutine, so actions that arrive close together each wait
        // separately.
        StartCoroutine(Delay(action));
    }
    
    private void OnDisable()
    {
        RemoteActionManager.onRemoteAction -= HandleRemoteActionManageronRemoteAction;
    }
    
    private IEnumerator Delay(RemoteAction action)
    {
        yield return new WaitForSeconds(0.1f);
        
        if(action.type == "chartboost")
        {
            ChartBoostAndroid.showMoreApps();
        }
        else if(action.type == "chartboostinter")
        {
            ChartBoostAndroid.showInterstitial("games");
        }
    }
}
