/*
 * Scene object that starts the session handler when enabled, forwards each new session to the API
 * instance, and unsubscribes when disabled.
 */
using UnityEngine;

public class DallenexClient : StaticScript
{
    protected override void Awake () 
	{
		base.Awake();
		name = "DallenexClient";
	}

    private void OnEnable()
    {
        SessionHandler.Init();
		SessionHandler.onNewSession += OnNewSession;
    }
    
    private void OnDisable()
    {
		SessionHandler.onNewSession -= OnNewSession;
    }
    
    private void OnNewSession()
    {
		ZenroRa.DallenexClientAPI.instance.OnNewSession();
    }
    
}
