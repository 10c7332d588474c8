/*
 * The first Init call creates one GameObject carrying this component and keeps it as the static
 * instance.
 */
using UnityEngine;

public class SponsorPayHandler : StaticScript
{   
    public static event System.Action<int> receivedCoins;

    private static SponsorPayHandler instance;

    public static void Init ()
    {
        if(instance == null)
        {           
            instance = new GameObject().AddComponent<SponsorPayHandler>();
        }
    }
    
}
