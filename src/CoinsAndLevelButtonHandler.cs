using ZenroRa;
using UnityEngine;

public class CoinsAndLevelButtonHandler : MonoBehaviour
{
	public void ExtraCoinsBtnPressed()
    {
        if (!WindowManager.defaultManager.isLoading) {
            WindowManager.defaultManager.LoadWindow<IapWindow>("IapWindow", delegate(IapWindow iapWindow) {});
        }
	}
	
	public void ExtraFuelBtnPressed()
    {
		print ("ExtraFuelBtnPressed");
	}

    public void SignUpToDallenexBtnPressed()
    {
        if (GameObject.Find("MainCameraInTrackScene") != null)
        {
            // If we are in the TrackScene and someone clicks on the Dallenex button on accident (while watching opponents car 
            // crash in the CarSetup) we need to stop this time tween so that the game doesn't go straight to responses when we
            // go back to the game scenes.
            iTween.StopByName(GameObject.Find("MainCameraInTrackScene"), "carCrashedTimeTween");
        }

        TimeJH.SetTimeScale(1f);

        if (DallenexClientAPI.instance.isLoggedIn) {
            OpenDallenexLoginPage.ChangeDallenexOverlayState(true);
            DallenexOverlay.instance.ShowView<DallenexOverlayLeaderboardView>();
        }
        else {
            OpenDallenexLoginPage.ChangeDallenexOverlayState(true);
        }
    }

    public void FreeCoinsBtnPressed()
    {
        // Only do this if enabled in game settings
        if (GameSettings.instance.definition.tapJoyEnabled)
        {
            PluginManager.OpenTapjoy();
        }
    }
}
