/*
 * Gives windows one entry point for starting a race. Every overload forwards to the four-argument
 * form, where -1 means keep the current track and null means no extra window to close.
 */
using UnityEngine;

public class WindowJH : Window 
{
    //Use this when just loading track
    public void StartRaceWithEitherAiOrDallenex()
    {
        StartRaceWithEitherAiOrDallenex(-1, null, null, null);
	}
	
    //Use this when loading track but changing race scene type, which might be ai or dallenex, doesn't matter
    public void StartRaceWithEitherAiOrDallenex(int trackNumber)
    {
        StartRaceWithEitherAiOrDallenex(trackNumber, null, null, null);
    }

	//Use this when no track number being changed but some immediate windows need closing before load
    public void StartRaceWithEitherAiOrDallenex(Window windowToClose1, Window windowToClose2, Window windowToClose3)
    {
        StartRaceWithEitherAiOrDallenex(-1, windowToClose1, windowToClose2, windowToClose3);
	}

	//Use this when no track number being changed but some immediate windows need closing before load
    public void StartRaceWithEitherAiOrDallenex(Window windowToClose1, Window windowToClose2)
    {
        StartRaceWithEitherAiOrDallenex(-1, windowToClose1, windowToClose2, null);
    }
	
	/// <summary>
	/// A track number other than -1 is stored globally before loading starts. The closing steps run
	/// inside the loading callback. Until the loading window calls back, this window, the coins
	/// GUI, up to three extra windows and the core popup all stay visible. Null windows are
	/// skipped.
	/// </summary>
	public void StartRaceWithEitherAiOrDallenex(int trackNumber, Window windowToClose1, Window windowToClose2, Window windowToClose3)
	{
		if (trackNumber != -1)
		{	
        	StaticGlobalManager.trackNumber = trackNumber;
		}
		
        LoadingWindow.LoadFromTrackSelect(() => {
        	this.Close();

	        CoinsAndLevelGuiManager.HideGui();
			
			if (windowToClose1 != null)
	        {
	            windowToClose1.Close();
	        }
	        if (windowToClose2 != null)
	        {
	            windowToClose2.Close();
	        }
	        if (windowToClose3 != null)
	        {
	            windowToClose3.Close();
	        }
			
	        CorePopupCreator.HidePopup();
		});
	}
}
