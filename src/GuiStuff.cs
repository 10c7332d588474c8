using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiStuff : MonoBehaviour
{
	public Rect[] buttonRects;
	public Rect[] boxRects;
	public Rect[] textRects;
	public GUIText[] checkpointText;
	
	public MainLevelManager mainLevelManager;
	public CarScriptReferences carScriptReferences;
	
	public StartGame startGame;
	public CarSettings carSettings;
	public CarPositioning initialCarPositioning;
	public CarPositioning opponentCarPositioning;
	
	public CarList carList;
	
	public int tempCurrentCar = 0;
	private bool showSetupButtons = true;
	
	private void Start()
    {
		showSetupButtons = false;
	}
	
	private IEnumerator LoadCarsAutomatically()
    {
		// Give time for all cars to be loaded and shut down (in MainLevelManager) otherwise loading them too quickly causes an error 
		yield return null;
		startGame.changeToNextCar = true;
		yield return null;
		showSetupButtons = false;
	}
	
	private void OnGUI()
	{
        if (Timer.instance != null)
        {
            // Car select button - do not allow access to this button if racing
            if (!Timer.instance.racing)
            {
                if (GUI.Button(buttonRects[0], "Car Select"))
                {
                    Application.LoadLevel(0);
                }
            }

            // Restart race level button - always allowed access to
            if (GUI.Button(buttonRects[7], "Restart"))
            {
                Application.LoadLevel(Application.loadedLevel);
            }
        }
    }
	
	public void HitCheckpoint(int checkpointIndex)
    {
		checkpointText[checkpointIndex].text = string.Empty + Timer.instance.timeRacing.ToString("f2") + "   mph=" + carScriptReferences.car.mphOfCar.ToString("f1");
	}
	
	public void ChangeCarSettingsScriptRef()
    {
		carSettings = startGame.cars[startGame.index].GetComponent<CarSettings>();
		tempCurrentCar = startGame.index;
	}
}
