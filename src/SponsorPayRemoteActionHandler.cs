/*
 * Subscribes to remote actions while enabled and, for each action received, starts a coroutine
 * that waits 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class SponsorPayRemoteActionHandler : StaticScript
{
    private void OnEnable()
    {
        RemoteActionManager.onRemoteAction += HandleRemoteActionManageronRemoteAction;
    }
    
    /// <summary>
    /// A separate coroutine is started for every action, so several actions wait in parallel.
    /// </summary>
    void HandleRemoteActionManageronRemoteAction (RemoteAction action)
    {
        StartCoroutine(Delay(action));
    }
    
    private void OnDisable()
    {
        RemoteActionManager.onRemoteAction -= HandleRemoteActionManageronRemoteAction;
    }
    
    private IEnumerator Delay(RemoteAction action)
    {
        yield return new WaitForSeconds(0.1f);

    }
}
