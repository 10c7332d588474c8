/*
 * Static hooks for the free-coins offer, each doing nothing unless its flag in the game settings
 * definition is enabled.
 */
using UnityEngine;

public class PluginManager : MonoBehaviour {
	public const string AD_SPACE = "Free Coins";
	
	public static void OpenFlurry(){
		if(GameSettings.instance.definition.flurryEnabled == true){
			FlurryHandler.DisplayAd(AD_SPACE);
			FlurryHandler.FetchAd(AD_SPACE);
		}
	}
	
	public static void OpenTapjoy(){
		if(GameSettings.instance.definition.tapJoyEnabled == true){
			Tracking.TrackThis("ClickFreeCoins");
			Debug.LogWarning("Tapjoy is enabled so call the remote action of type \"tapjoy\"");
			// The offer is routed through RemoteActionManager rather than called directly.
			RemoteActionManager.HandleRemoteAction(new RemoteAction{type = "tapjoy"});
		}
	}
}
