/*
 * Analytics helpers: each looks up a Rawplot item by name in the game settings definition, fills
 * the given parameters into it and sends it, and sends nothing, beyond the log line, when the
 * lookup reports no match.
 */
using UnityEngine;

public static class Tracking {

    /// <summary>
    /// Sends the item as configured, with no parameter slots filled here.
    /// </summary>
    public static void TrackThis(string trackingName)
    {
        Debug.LogWarning("TrackThis   :   trackingName = " + trackingName);

        // A fresh item is passed by ref so the lookup can fill or replace it; its return value
        // alone decides whether anything is sent.
        RawplotItem rpItem = new RawplotItem();
        if (GameSettings.instance.definition.GetRawplotItem(ref rpItem, trackingName ))
        {
            Rawplot.Track(rpItem);
        }
    }
    /// <summary>
    /// Fills the int slot; the int travels as text, so TrackThisWithInt(name, 42) sends intParamOne
    /// as "42".
    /// </summary>
    public static void TrackThisWithInt(string trackingName, int intToPass)
    {
        Debug.LogWarning("TrackThisWithInt   :   trackingName = " + trackingName + "     intToPass = " + intToPass);

        RawplotItem rpItem = new RawplotItem();
        if (GameSettings.instance.definition.GetRawplotItem(ref rpItem, trackingName))
        {
            rpItem.intParamOne = intToPass.ToString();
            Rawplot.Track(rpItem);
        }

    }
    public static void TrackThisWithString(string trackingName, string stringToPass)
    {
        Debug.LogWarning("TrackThisWithString   :   trackingName = " + trackingName + 
                               "     stringToPass = " + stringToPass);
               
        RawplotItem rpItem = new RawplotItem();
        if (GameSettings.instance.definition.GetRawplotItem(ref rpItem, trackingName ))
        {
            // Only the first string slot is set; other slots keep whatever the lookup left in
            // them.
            rpItem.stringParamOne = stringToPass;
            Rawplot.Track(rpItem);
        }

    }
    /// <summary>
    /// Fills both the first string slot and the int slot; the log lists the int first, but the
    /// slots are independent of that order.
    /// </summary>
    public static void TrackThisWithStringInt(string trackingName, string stringToPass, int intToPass)
    {
        Debug.LogWarning("TrackThisWithStringInt   :   trackingName = " + trackingName + 
                               "     intToPass = " + intToPass + 
                               "     stringToPass = " + stringToPass);

        RawplotItem rpItem = new RawplotItem();
        if (GameSettings.instance.definition.GetRawplotItem(ref rpItem, trackingName))
        {
            rpItem.stringParamOne = stringToPass;
            rpItem.intParamOne = intToPass.ToString();
            Rawplot.Track(rpItem);
        }

    }
    public static void TrackThisWithTwoStrings(string trackingName, string stringToPass1, string stringToPass2)
    {
        Debug.LogWarning("TrackThisWithTwoStrings   :   trackingName = " + trackingName + 
                               "     stringToPass1 = " + stringToPass1 + 
                               "     stringToPass2 = " + stringToPass2);

        RawplotItem rpItem = new RawplotItem();
        if (GameSettings.instance.definition.GetRawplotItem(ref rpItem, trackingName))
        {
            // The two strings go to slots one and two in argument order.
            rpItem.stringParamOne = stringToPass1;
            rpItem.stringParamTwo = stringToPass2;
            Rawplot.Track(rpItem);
        }
    }
    /// <summary>
    /// Like TrackThisWithTwoStrings plus the int, so both string slots and the int slot are filled
    /// before sending.
    /// </summary>
    public static void TrackThisWithTwoStringsAndInt(string trackingName, string stringToPass1, string stringToPass2, int intToPass)
    {
        Debug.LogWarning("TrackThisWithTwoStrings   :   trackingName = " + trackingName + 
                               "     stringToPass1 = " + stringToPass1 + 
                               "     stringToPass2 = " + stringToPass2 + 
                               "     intToPass = " + intToPass);

        RawplotItem rpItem = new RawplotItem();
        if (GameSettings.instance.definition.GetRawplotItem(ref rpItem, trackingName))
        {
            rpItem.stringParamOne = stringToPass1;
            rpItem.stringParamTwo = stringToPass2;
            rpItem.intParamOne = intToPass.ToString();
            Rawplot.Track(rpItem);
        }

    }
}
