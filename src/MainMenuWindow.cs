/*
 * Main menu window that routes button clicks to other windows, settings-driven more-games links,
 * app exit and a one-unit fuel adjustment. Start resets time scale and ambient light, hides the
 * coins-and-level GUI, fires the menu-opened alert and parks the more-games button off screen.
 * OnEnable and OnDisable pair up the subscriptions for every button and the static fuel event.
 * Opening the play or options window goes through LoadingWindow with a callback that closes this
 * menu.
 */
using UnityEngine;

public class MainMenuWindow : Window
{
	public InputElement playBtn, optionsBtn, storeBtn, moreGamesBtn, exitBtn;
	public InputElement subtractFuel, addFuel;
	public GameObject centerBtns, moreGamesBtnGo, exitBtnGo;
	public Transform centerBtnsWithNoMoreGamesBtn, offScreenBtnPos;
	
	public override void onOpen ()
	{
		base.onOpen ();
		
		// Close LoadingWindow if it is open
		if (WindowManager.defaultManager.getWindowOfType<LoadingWindow>() != null)
			WindowManager.defaultManager.getWindowOfType<LoadingWindow> ().Close ();
	}
	
	protected override void Start ()
	{
		base.Start ();

		// Keeps this menu's GameObject alive across scene loads instead of having it destroyed
		// with the scene.
		DontDestroyOnLoad (gameObject);

		// Restores normal speed whatever scale was set before the menu started.
		TimeJH.SetTimeScale (1);
		
		// Hide CoinsAndLevelGui if its window is open
		if (WindowManager.defaultManager.getWindowOfType<CoinsAndLevelWindow>() != null)
			CoinsAndLevelGuiManager.HideGui ();

		// The coroutine is started by name on AlertsJH's instance, so it runs on that object
		// rather than on this window, with "MainMenuOpened" as its single argument.
		AlertsJH.instance.StartCoroutine("TryTriggerAlertIenum", "MainMenuOpened");
		
		RenderSettings.ambientLight = new Color (1, 1, 1, 1);
		
		// The more-games button starts at the off-screen anchor.
		moreGamesBtnGo.transform.position = offScreenBtnPos.position;
	}

	void OnEnable ()
	{
		// Handlers are added here and removed in OnDisable, so each stays registered once while
		// the menu is enabled; without the removal, re-enabling would add duplicates.
		playBtn.inputAction += PlayBtn;
		optionsBtn.inputAction += OptionsBtn;
		storeBtn.inputAction += StoreBtn;
		moreGamesBtn.inputAction += MoreGamesBtn;
		exitBtn.inputAction += ExitBtn;

		subtractFuel.inputAction += FuelChange;
		addFuel.inputAction += FuelChange;

		// FuelChanged is a static event, so the matching removal in OnDisable is what stops it
		// from calling back into a disabled menu.
		FuelManager.FuelChanged += OnFuelChangedEvent;
	}

	void OnDisable ()
	{
		playBtn.inputAction -= PlayBtn;
		optionsBtn.inputAction -= OptionsBtn;
		storeBtn.inputAction -= StoreBtn;
		moreGamesBtn.inputAction -= MoreGamesBtn;
		exitBtn.inputAction -= ExitBtn;

		subtractFuel.inputAction -= FuelChange;
		addFuel.inputAction -= FuelChange;

		FuelManager.FuelChanged -= OnFuelChangedEvent;
	}

	void PlayBtn (InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.CLICK)
		{
			// The callback closes this menu.
			LoadingWindow.Load<CarSelectWindow>("CarSelectWindow", delegate{Close();});
			
			ButtonAndSlideOutSfx.PlaySound( ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS );
		}
	}

	void OptionsBtn (InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.CLICK)
		{
			LoadingWindow.Load<OptionsWindow>("OptionsWindow", delegate{Close();});
			
			ButtonAndSlideOutSfx.PlaySound( ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS );
			Tracking.TrackThis("ClickOptions");
		}
	}
	
	void StoreBtn (InputElement element, InputElement.InputAction action, IInput input)
	{
		// Checking isLoading prevents starting a second window load while one is still in
		// progress; the completion callback does nothing.
		if (action == InputElement.InputAction.CLICK && WindowManager.defaultManager.isLoading == false)
		{
			WindowManager.defaultManager.LoadWindow<IapWindow>("IapWindow", delegate (IapWindow iapWindow) {});
			
			ButtonAndSlideOutSfx.PlaySound( ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS );
		}
	}

	void MoreGamesBtn (InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.CLICK)
		{
			Debug.LogWarning("Chartboost enabled = " + (string)GameSettings.instance.definition.chartboostEnabled);
			ButtonAndSlideOutSfx.PlaySound( ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS );

			// Three-way choice, each tracked under its own label: the enabled flag triggers a
			// remote action, otherwise a moreGamesType of "external" opens the URL from settings,
			// and anything else opens a fixed store link.
			if ((bool)GameSettings.instance.definition.chartboostEnabled)
			{
				Tracking.TrackThisWithString("ClickMoreGames", "Cbst");
				RemoteActionManager.HandleRemoteAction(new RemoteAction { type = "chartboost" });
			}
			else if ( (string)GameSettings.instance.definition.moreGamesType == "external")
			{
				Tracking.TrackThisWithString("ClickMoreGames", "External");
				string url = (string)GameSettings.instance.definition.moreGamesURL;
				Application.OpenURL(url);
			}
			else
			{
				Tracking.TrackThisWithString("ClickMoreGames", "RenroRelOnItunes");
				string url = "https://itunes.example/us/artist/studio/id000000000?uo=4";
				Application.OpenURL(url);
			}
		}
	}

	void ExitBtn (InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.CLICK)
			Application.Quit();
	}
	/// <summary>
	/// Both fuel buttons share this handler; comparing element against each field decides whether
	/// to add or spend one unit.
	/// </summary>
	void FuelChange(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.CLICK)
		{
			Debug.LogWarning ("FuelChange");
			if (element == addFuel)
			{
				FuelManager.instance.AddExpendables(1);
			}

			if (element == subtractFuel)
			{
				// A false result means the spend was refused, which is logged as not enough fuel.
				if (FuelManager.instance.RequestExpendableSpend(1))
				{
					Debug.LogWarning ("Spent Succesfully");
				}
				else
				{
					Debug.LogWarning ("Not enough fuel!");
				}
			}

			ButtonAndSlideOutSfx.PlaySound( ButtonAndSlideOutSfx.SoundType.BUTTON_PRESS );
		}
	}

	/// <summary>
	/// Only logs the new amount; delayBeforeAnimation is not used here.
	/// </summary>
	void OnFuelChangedEvent (int newFuelAmount, float delayBeforeAnimation)
	{
		Debug.LogWarning ("OnFuelChangedEvent ... New Fuel = " + newFuelAmount);
	}
}
