/*
 * Base for windows placed in scenes. Start registers the window with the default WindowManager,
 * which may close other windows of the same type. Close removes the window from the manager and
 * lets OnClose destroy its object.
 */
using UnityEngine;

public class Window : MonoBehaviour {
    public enum Type{
        normal,
        game,
        ui,
        message,
        none
    }
    public Type windowType = Type.none;
    /// <summary>
    /// Creates a default manager on first use if none has woken yet.
    /// </summary>
    public WindowManager myManager {
        get{
            if (WindowManager.defaultManager == null)
            {
                WindowManager.defaultManager = new GameObject("DefaultWindowManager").AddComponent<WindowManager>();
            }
            return WindowManager.defaultManager;
        }
    }
    public bool forceAssetUnloadOnClose = false;

    protected virtual void Start () {
        Open();
    }

    protected void LoadWindow<T>(string window, WindowManager.onWindowLoadComplete<T> onloaded) where T : Window
    {
        myManager.LoadWindow(window, onloaded);
    }
    
    public virtual void onWindowLoaded(Window window)
    {

    }
    
    private void Open () {
        myManager.openWindow(this);
    }
    
    public void Close () {
		// Unity reports destroyed objects as null, so closing an already destroyed window does
		// nothing.
		if(this == null){
			return;
		}
        myManager.closeWindow(this);
    }
    
    public virtual void OnClose(){
        if (gameObject != null)
        {
            Destroy(gameObject);
            if (forceAssetUnloadOnClose)
            {
                Resources.UnloadUnusedAssets();
            }
        }
    }
    
    public virtual void onOpen(){}
}
