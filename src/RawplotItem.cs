/*
 * A tracking event definition filled from JSON, where keys px1 to px9 map in order to the five
 * string parameters and then the four int parameters.
 */
using System;
using UnityEngine;

[Serializable]
public class RawplotItem : IJSONEntity
{
    public int campaignID = -1;
    public int interactionID = -1;
    public string stringParamOne = string.Empty;
    public string stringParamTwo = string.Empty;
    public string stringParamThree = string.Empty;
    public string stringParamFour = string.Empty;
    public string stringParamFive = string.Empty;
    /// <summary>
    /// Kept as strings; like the string parameters, they pass through ReflectiveStrings when sent.
    /// </summary>
    public string intParamOne = "0";
    public string intParamTwo = "0";
    public string intParamThree = "0";
    public string intParamFour = "0";
    public string url = string.Empty;
    public bool enabled = true;

    /// <summary>
    /// -1 in either ID marks the item as unset, and those are the field defaults, so a fresh item
    /// stays invalid until JSON supplies both IDs.
    /// </summary>
    public bool IsValid(){
        return campaignID != -1 && interactionID != -1 && enabled;
    }

    public virtual void PopulateFromJSON(JSONWrapper json)
    {
        json.Get("campaignID", ref campaignID);
        json.Get("interactionID", ref interactionID);
        json.Get("px1", ref stringParamOne);
        json.Get("px2", ref stringParamTwo);
        json.Get("px3", ref stringParamThree);
        json.Get("px4", ref stringParamFour);
        json.Get("px5", ref stringParamFive);
        json.Get("px6", ref intParamOne);
        json.Get("px7", ref intParamTwo);
        json.Get("px8", ref intParamThree);
        json.Get("px9", ref intParamFour);
        json.Get("enabled", ref enabled);
        json.Get("url", ref url);
    }
}
