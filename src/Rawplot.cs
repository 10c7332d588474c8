/*
 * Sends tracking events as HTTP GET requests. Track checks the item and the current conditions,
 * then runs a coroutine on a shared RawplotIO object. That coroutine builds a query string from
 * the item, the session identifiers, a persisted interaction counter and the referrer. Init
 * creates the shared object once and immediately tracks the "newSession" definition.
 */
using UnityEngine;
using System.Collections;

public class Rawplot
{
    public static string sessionID{
        get{
            return SessionHandler.sessionId;
        }
    }
    public static string userID{
        get{
            return SessionHandler.clientId;
        }
    }
    /// <summary>
    /// Persisted in PlayerPrefs, so the count keeps rising across app restarts.
    /// </summary>
    private static int interactionCount
    {
        get
        {
            return PlayerPrefs.GetInt("Rawplot_interactionCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("Rawplot_interactionCount", value);
        }
    }
    /// <summary>
    /// Created by Init; every tracking coroutine runs on it.
    /// </summary>
    private static RawplotIO io = null;

    public static void Init(){
        if (io == null)
        {
            io = new GameObject("RawplotIO").AddComponent<RawplotIO>();
            // Creating the component also subscribes it to new sessions in its OnEnable, so later
            // sessions are tracked without calling Init again.
            io.OnFocus();
        }
    }

    public static void FindAndTrack(string definitionName){
        RawplotItem item = new RawplotItem();
        if (GameSettings.instance.definition.GetRawplotItem(ref item, definitionName))
        {
            Track(item);
        }
    }

    public static string GetReferrer(){
        // Only Android asks a Java class for the referrer; every other platform reports "Unknown".
        if(Application.platform == RuntimePlatform.Android){
            using (AndroidJavaClass jc = new AndroidJavaClass("com.renrorel.tracking.Tracking"))
            {
                return jc.CallStatic<string>("GetReferrer");
            }
        }

        return "Unknown";
    }
    
    public static void Track(RawplotItem item)
    {
        Init();
        // Events with no campaign ID or no interaction ID, and disabled events, are dropped.
        // Events are also dropped while offline or while tracking is switched off, with no retry
        // or queue.
        if (!item.IsValid())
        {
            return;
        }
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if(GameSettings.instance.definition.rawplotEnabled){
                io.StartCoroutine(AsyncTrack(item));
            }
        }
    }
    
    private static IEnumerator AsyncTrack(RawplotItem item)
    {
        // An empty item url uses the built-in endpoint. Each parameter passes through
        // ReflectiveStrings for token substitution and then EscapeURL, whose + for spaces is
        // turned into %20. px10 sends the counter before incrementing it: a stored 4 is sent as 4
        // and saved as 5.
        string url =  (item.url == string.Empty ? "http://www.rawplot.com/raw/plot.txt" : item.url)
            +"?ca="+item.campaignID
                +"&in="+item.interactionID
                    +"&us="+userID
                        +"&se="+sessionID
                            +"&so=0"
                                +"&px1="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.stringParamOne)).Replace("+", "%20")
                                    +"&px2="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.stringParamTwo)).Replace("+", "%20")
                                        +"&px3="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.stringParamThree)).Replace("+", "%20")
                                            +"&px4="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.stringParamFour)).Replace("+", "%20")
                                                +"&px5="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.stringParamFive)).Replace("+", "%20")
                                                    +"&px6="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.intParamOne)).Replace("+", "%20")
                                                        +"&px7="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.intParamTwo)).Replace("+", "%20")
                                                            +"&px8="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.intParamThree)).Replace("+", "%20")
                                                                +"&px9="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.intParamFour)).Replace("+", "%20")
                                                                    +"&px10="+(interactionCount++).ToString()
                                                                        +"&r="+WWW.EscapeURL(GetReferrer())
                                                                            +"&h="
                ;

        using (WWW www = new WWW(url))
        {
            // The response is awaited but never read, so the request's outcome has no effect.
            yield return www;
        }
    }
}
