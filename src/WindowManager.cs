/*
 * Tracks open windows and loads the scenes that contain them. Windows register themselves through
 * openWindow from their Start. After a scene load, the manager therefore polls until a window of
 * the requested type appears and hands it to the callback. isLoading is true from the moment any
 * load starts until its scene has loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowManager : StaticScript {
    public static WindowManager defaultManager = null;
    public delegate void onWindowLoadComplete<T>(T newWindow) where T : Window;
    /// <summary>
    /// Open windows in opening order; getWindowOfType returns the earliest match.
    /// </summary>
    public List<Window> windows = new List<Window>();

    public bool isLoading{
        get{
            return loadingCount > 0;
        }
    }

    private int loadingCount = 0;

    protected override void Awake(){
        base.Awake();
        if(defaultManager == null){
            defaultManager = this;
        }
    }

    public void Update(){
    }
    
    public T getWindowOfType<T>() where T : Window{
        foreach(Window window in windows){
            // Matches T itself or any subclass, and returns the first such window.
            if(window.GetType().Equals(typeof(T)) || typeof(T).IsAssignableFrom(window.GetType())){
                return window as T;
            }
        }

        return null;
    }
    
    public void openWindow (Window newWindow) {
        // Opening a window that is already in the list is ignored.
        if(hasWindow(newWindow))
            return;
        
        if(newWindow.windowType != Window.Type.none){
            // Windows of type none never displace others. For any other type, every open window of
            // the same type is closed, one per call, because safeCloseWindow stops after each
            // removal.
            while( safeCloseWindow(newWindow) )
            {
            }
        }
        
        windows.Add(newWindow);
        // Every open window, including the new one, is told about the arrival before onOpen runs.
        foreach(Window window in windows){
            window.onWindowLoaded(newWindow);
        }
        newWindow.onOpen();
    }

    public void HardLoadWindow<T>(string window, onWindowLoadComplete<T> onloaded) where T : Window{
        // Counted before the coroutine starts, so isLoading is true immediately.
        loadingCount ++;
        StartCoroutine(HardLoadWindowAsync<T>(window,onloaded));
    }

    private IEnumerator HardLoadWindowAsync<T>(string window, onWindowLoadComplete<T> onloaded) where T : Window{
        yield return new WaitForEndOfFrame();

        List<Window> all = new List<Window>();
        // Closing removes windows from the list, so the loop runs over a copy.
        all.AddRange(windows);
        all.ForEach(delegate(Window obj) {
            obj.Close();
        });
        Application.LoadLevel(window);
        loadingCount --;
        if(onloaded != null){
            T loadedWindow = getWindowOfType<T>();
            // Polls every 0.02 seconds, with no time limit, until a window of type T registers.
            while(loadedWindow == null){
                loadedWindow = getWindowOfType<T>();
                yield return new WaitForSeconds(0.02f);
            }
            onloaded(loadedWindow);
        }
    }

    public void LoadWindow<T>(string window, onWindowLoadComplete<T> onloaded) where T : Window{
        loadingCount ++;
        StartCoroutine(LoadWindowAsync<T>(window,onloaded));
    }

    private IEnumerator LoadWindowAsync<T>(string window, onWindowLoadComplete<T> onloaded) where T : Window{
        yield return new WaitForEndOfFrame();
        // An additive load keeps the current windows open.
        AsyncOperation async = Application.LoadLevelAdditiveAsync(window);
        yield return async;
        loadingCount --;
        if(onloaded != null){
            T loadedWindow = getWindowOfType<T>();
            while(loadedWindow == null){
                loadedWindow = getWindowOfType<T>();
                yield return new WaitForSeconds(0.02f);
            }
            onloaded(loadedWindow);
        }
    }
    
    private bool safeCloseWindow(Window newWindow){
        foreach(Window window in windows){
            if(window.windowType == newWindow.windowType){
                closeWindow(window);
                return true;
            }
        }
        return false;
    }
    
    public void closeWindow (Window targetWindow) {
        windows.Remove(targetWindow);
        targetWindow.OnClose();
    }
    
    private bool hasWindow(Window newWindow){
        foreach(Window window in windows){
            if(window == newWindow)
                return true;
        }
        return false;
    }
}
