/*
 * Car-selection window that persists across scene loads. It makes sure the coins-and-level window
 * exists and keeps its GUI visible, then opens the cars menu. Start defers base.Start and LoadCar
 * until that window is available, whether it was already open, had to be loaded first, or no
 * window manager exists.
 */
using UnityEngine;

public class CarSelectWindow : Window
{
    public CarSelectGuiManager carSelectGuiManager;

    public override void onOpen()
    {
        base.onOpen();
        // Closes any LoadingWindow that is still open once this window opens.
        if (WindowManager.defaultManager.getWindowOfType<LoadingWindow>() != null)
        {
            WindowManager.defaultManager.getWindowOfType<LoadingWindow>().Close();
        }
    }

    protected override void Start()
    {
        DontDestroyOnLoad(gameObject);
        TimeJH.SetTimeScale(1);
        if (WindowManager.defaultManager != null)
        {
            if (WindowManager.defaultManager.getWindowOfType<CoinsAndLevelWindow>() == null)
            {
                // When the coins window has to be loaded, the rest of startup waits for this
                // callback.
                myManager.LoadWindow<CoinsAndLevelWindow>(
                    "CoinsAndLevelWindow",
                    delegate(CoinsAndLevelWindow window)
                    {
                        LoadedCoinsAndLevelWindow();
                    }
                    );
            }
            else
            {
                LoadedCoinsAndLevelWindow();
            }
        }
        else
        {
            LoadedCoinsAndLevelWindow();
        }
        Music.ChangeMusic(true);
        
        if (AlertsJH.instance != null)
        {
            AlertsJH.instance.StartCoroutine("TryTriggerAlertIenum", "CarSelectScreenOpened");
        }
    }

    /// <summary>
    /// Runs either directly from Start or from the load callback, so base.Start and the cars menu
    /// happen only after the coins GUI can be shown.
    /// </summary>
    void LoadedCoinsAndLevelWindow()
    {
        CoinsAndLevelGuiManager.ShowGui();
        
        base.Start();

        LoadCar();
    }

    void LoadCar()
    {
        carSelectGuiManager.ChangeMenuScreen(CarSelectGuiManager.MenuScreen.CARS);
    }

    void Update()
    {
        if (CoinsAndLevelGuiManager.instance != null)
        {
            // Forces the coins GUI back on in every frame it is found inactive.
            if (!CoinsAndLevelGuiManager.instance.allGos.active)
            {
                Debug.LogWarning("ForceActive");
                CoinsAndLevelGuiManager.ShowGui();
            }
        }
    }

    public void OpenTrackSelectWindow()
    {
        // This window is closed in the callback given to LoadingWindow.Load rather than right
        // away.
        LoadingWindow.Load<TrackSelectWindow>("TrackSelectWindow", delegate() { Close(); });
    }

    public void OpenTempBlankWindow()
    {
        LoadingWindow.Load<TempBlankWindow>("TempBlankWindow", delegate() { Close(); });
    }
}
