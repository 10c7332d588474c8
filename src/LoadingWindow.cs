/*
 * Provides a loading screen for window and level changes. Load disables camera input, shows the
 * loading screen, runs the caller's action, then closes the screen once the target window arrives.
 * LoadFromTrackSelect instead loads the HudWindow level after the action.
 */
using UnityEngine;

public class LoadingWindow : Window {

    protected override void Start() { 
		base.Start();
		// A LoadingWindow that is not the one the manager reports closes itself, so only one stays
		// open.
		if(WindowManager.defaultManager != null && WindowManager.defaultManager.getWindowOfType<LoadingWindow>() != this) {
			Close();
		}
		DontDestroyOnLoad(gameObject);
	}
	
	public static void Load<T>(string windowToLoad, System.Action action) where T : Window {
		if(WindowManager.defaultManager == null) {
			Debug.LogError("default window manager is null");
			return;
		}
		
		GlobalCameraInputHandler.SetEnabled(false);
		GlobalCameraInputHandler.FindAll(obj => true).ForEach(obj => obj.ClearInputs());
		
		Debug.LogWarning(WindowManager.defaultManager.name);
		
		WindowManager.defaultManager.LoadWindow<LoadingWindow>("LoadingWindow", delegate(LoadingWindow loadingWindow) {
			
			action();
			
			WindowManager.defaultManager.LoadWindow<T>(windowToLoad, delegate(T newWindow) {
				
				loadingWindow.Close();
				
			});
		});
	}
	
	public override void OnClose() {
		base.OnClose();
		
		GlobalCameraInputHandler.SetEnabled(true);
	}
	public static void LoadFromTrackSelect(System.Action action) {
		WindowManager.defaultManager.LoadWindow<LoadingWindow>("LoadingWindow", delegate(LoadingWindow loadingWindow) {
			
			action();

			Application.LoadLevel("HudWindow");
		});
	}
}
