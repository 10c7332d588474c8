/*
 * Persistent coins-and-level window that turns global camera input back on when the user logs in
 * or the overlay is hidden.
 */
using ZenroRa;
using UnityEngine;

public class CoinsAndLevelWindow : Window
{
    protected override void Start()
    {
        base.Start();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Neither onClose nor OnClose is declared with override; each only logs at error level.
    /// </summary>
    void onClose()
    {
        Debug.LogError("closing");
    }

    void OnClose()
    {
        Debug.LogError("Closing");
    }

    /// <summary>
    /// Subscribed while enabled and removed on disable, so re-enabling never adds duplicate
    /// handlers.
    /// </summary>
    void OnEnable()
    {
        DallenexClientAPI.OnUserLoginStateChange += HandleLoginStateChange;
        DallenexOverlay.onVisibilityChanged += OverlayVisibilityChanged;
    }
 
    void OnDisable()
    {
        DallenexClientAPI.OnUserLoginStateChange -= HandleLoginStateChange;
        DallenexOverlay.onVisibilityChanged -= OverlayVisibilityChanged;
    }

    void HandleLoginStateChange(DallenexClientAPI.LoginChangeState change, User user)
    {
        if (change == DallenexClientAPI.LoginChangeState.LOGGED_IN)
        {
            // On login the overlay is closed before camera input is re-enabled.
            OpenDallenexLoginPage.ChangeDallenexOverlayState(false);
            
            GlobalCameraInputHandler.SetEnabled(true);
            Debug.Log("Enabling GlobalCameraInputHandler");
        }
    }

    void OverlayVisibilityChanged(bool isOpen)
    {
        if (!isOpen)
        {
            GlobalCameraInputHandler.SetEnabled(true);
        }
    }
}
