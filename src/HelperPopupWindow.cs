/*
 * Fills a helper popup's title and body from a HelperPopupManager.HelperType, then commits both
 * tk2d text meshes and makes sure their renderers are on. The popup survives scene loads, and
 * closing it puts the game time scale back to 1.
 */
using UnityEngine;

public class HelperPopupWindow : CorePopupCreator {

	public tk2dTextMesh titleText;
	public tk2dTextMesh bodyText;
	
	protected override void Start() {
		base.Start();
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Each helper type sets both strings in its own branch. A type with no branch keeps the
	/// initial value for both meshes.
	/// </summary>
	public void SetTexts(HelperPopupManager.HelperType helperType) {
		
		string titleTextString = "null";
		string bodyTextString = "null";
		
		if(helperType == HelperPopupManager.HelperType.FIRST_CAR) {
			titleTextString = "";
			bodyTextString = "You now have enough to\nbuy your next car!\n\nClick on Vulcan then\nclick buy!";
		
		} else if(helperType == HelperPopupManager.HelperType.FIRST_UPGRADE) {
			titleTextString = "";
			bodyTextString = "You now have enough to\nupgrade your Bodykit!\n\nClick the Bodykit button\nthen click buy!";
		
		} else if(helperType == HelperPopupManager.HelperType.PRESS_BOOST) {
			titleTextString = "PRESS_BOOST";
			bodyTextString = "PRESS_BOOST";
		
		} else if(helperType == HelperPopupManager.HelperType.PRESS_BRAKES) {
			titleTextString = "PRESS_BRAKES";
			bodyTextString = "PRESS_BRAKES";
			
		} else if(helperType == HelperPopupManager.HelperType.FIRST_CAR_WITH_AIR_BRAKES) {
			titleTextString = "";
			bodyTextString = "This car has air brakes!";
		}
		
		titleText.text = titleTextString;
		// Commit follows each text change so that the mesh is rebuilt with the new string.
		titleText.Commit();
		
		bodyText.text = bodyTextString;
		bodyText.Commit();
		
		// The renderers are switched on here, so calling SetTexts is what makes the text visible.
		if(!bodyText.renderer.enabled)
			bodyText.renderer.enabled = true;	
		if(!titleText.renderer.enabled)
			titleText.renderer.enabled = true;		
	}
	
	public override void OnClose() {
		
		base.OnClose();
		
		// The time scale is reset after the base close runs, so leaving the popup always restores
		// normal time speed.
		TimeJH.SetTimeScale(1f);
	}
}
