/*
 * A persistent base window. Unless the window manager is loading, ShowPopup disables global camera
 * input and clears the inputs of every handler. HidePopup enables camera input again.
 */
using UnityEngine;

public class PopupWindow : Window {
	protected override void Start() {
		base.Start();
		
		DontDestroyOnLoad(gameObject);
	}

    public virtual void ShowPopup() {
        if(WindowManager.defaultManager.isLoading) {
            return;
        }

        GlobalCameraInputHandler.SetEnabled(false);

        GlobalCameraInputHandler.FindAll(obj => true).ForEach(obj => obj.ClearInputs());
    }

    public virtual void HidePopup() {
        GlobalCameraInputHandler.SetEnabled(true);
    }
}
