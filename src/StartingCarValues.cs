/*
 * Car definitions reached through a shared instance; Top24HourTimesManager reads each car's name
 * from them.
 */
using UnityEngine;

public class StartingCarValues : DefinitionManager<UnitDefinition, UnitDefinition.UnitType> {
	
    public static StartingCarValues instance {
        get { return (StartingCarValues)ResourceScriptManager.GetInstance<StartingCarValues>(); }
    }
}
