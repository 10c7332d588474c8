/*
 * A tracking item that also reads its lookup name from the JSON "name" key.
 */
using UnityEngine;

public class RawplotItemDefinition : RawplotItem
{
    public string name = string.Empty;
    public override void PopulateFromJSON (JSONWrapper json)
    {
        base.PopulateFromJSON (json);
        json.Get("name", ref name);
    }
}
