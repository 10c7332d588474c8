/*
 * Waits 0.1 seconds in a coroutine for each remote action. It then plays a regular Vungle ad for
 * "vungle" or an incentivized one for "vungleincent", with a close button and the payload as its
 * name.
 */
using UnityEngine;
using System.Collections;

public class VungleRemoteActionHandler : StaticScript
{
    private void OnEnable()
    {
        RemoteActionManager.onRemoteAction += HandleRemoteActionManageronRemoteAction;
    }
    
    void HandleRemoteActionManageronRemoteAction (RemoteAction action)
    {
        StartCoroutine(Delay(action));
    }
    
    private void OnDisable()
    {
        RemoteActionManager.onRemoteAction -= HandleRemoteActionManageronRemoteAction;
    }
    
    private IEnumerator Delay(RemoteAction action)
    {
        yield return new WaitForSeconds(0.1f);
        
        if(action.type == "vungle")
        {
            VungleAndroid.displayAdvert();
        }
        else if(action.type == "vungleincent")
        {
            // Goes straight to the SDK, so VungleHandler keeps its stored currency and amount from
            // the last DisplayIncentivizedAd call.
            VungleAndroid.displayIncentivizedAdvert(true,action.payload);
        }
    }
}
