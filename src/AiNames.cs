/*
 * Holds AI racer names as eight per-track arrays, reached through a shared instance that
 * ResourceScriptManager supplies.
 */
using UnityEngine;

public class AiNames : MonoBehaviour {
	
    public static AiNames instance {
        get { return (AiNames)ResourceScriptManager.GetInstance<AiNames>(); }
    }
	
	public DefaultString[] aiNamesTrack1;	
	public DefaultString[] aiNamesTrack2;	
	public DefaultString[] aiNamesTrack3;	
	public DefaultString[] aiNamesTrack4;	
	public DefaultString[] aiNamesTrack5;	
	public DefaultString[] aiNamesTrack6;	
	public DefaultString[] aiNamesTrack7;	
	public DefaultString[] aiNamesTrack8;		
}
