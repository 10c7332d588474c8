/*
 * Finds a tracking definition by name in the settings' "tracking" list. Returns false when that
 * list can't be read or no entry matches; otherwise the first match replaces definition and the
 * method returns true.
 */
using System.Collections.Generic;

public static class GameSettingsDefinitionTrackingExtension
{
    public static bool GetRawplotItem(this GameSettingsDefinition settings, ref RawplotItem definition, string name){
        List<RawplotItemDefinition> items = new List<RawplotItemDefinition>();
        if(!settings.data.Get("tracking",ref items)){
            return false;
        }

        foreach(RawplotItemDefinition item in items){
            if(item.name == name){
                definition = item;
                return true;
            }
        }
        return false;
    }
}
