/*
 * Button callbacks for the persuader popup. Each one hides the popup first, then either stops
 * there, loads a random ghost opponent, or opens the login overlay.
 */
using UnityEngine;
using ZenroRa;

public class DallenexPersuaderButtonHandler : MonoBehaviour {
	
	
	public void CloseBtnPressed()
	{
		CorePopupCreator.HidePopup();
	}
	
	public void PlayAsGuestBtnPressed()
	{
		CorePopupCreator.HidePopup();
		TrackSelectOpponentHandler.LoadRandomDallenexGhost();
	}
	
	public void SignUpBtnPressed()
	{
		CorePopupCreator.HidePopup();
		OpenDallenexLoginPage.ChangeDallenexOverlayState(true);
	}
}
