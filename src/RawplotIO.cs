/*
 * Coroutine host for tracking that also tracks the "newSession" definition each time
 * SessionHandler reports a new session.
 */
using UnityEngine;

public class RawplotIO : StaticScript
{
    void OnEnable()
    {
        SessionHandler.Init();
        SessionHandler.onNewSession += OnFocus;
    }

    void OnDisable()
    {
        SessionHandler.onNewSession -= OnFocus;
    }

    public void OnFocus(){
        Rawplot.FindAndTrack("newSession");
    }
}
