/*
 * Passes remote actions straight to Tapjoy with no delay: "tapjoy" opens offers, "tapjoydisplay"
 * shows the display ad and "tapjoyfull" shows the full-screen ad; other types are ignored.
 */
using UnityEngine;

public class TapjoyRemoteActionHandler : StaticScript
{
    private void OnEnable()
    {
        RemoteActionManager.onRemoteAction += HandleRemoteActionManageronRemoteAction;
    }
    

    private void HandleRemoteActionManageronRemoteAction (RemoteAction action)
    {
        if(action.type == "tapjoy")
        {
            TapjoyPlugin.ShowOffers();
        }
        else if(action.type == "tapjoydisplay")
        {
            TapjoyPlugin.ShowDisplayAd();
        }
        else if(action.type == "tapjoyfull")
        {
            TapjoyPlugin.ShowFullScreenAd();
        }
    }


    
    private void OnDisable()
    {
        RemoteActionManager.onRemoteAction -= HandleRemoteActionManageronRemoteAction;
    }
}
