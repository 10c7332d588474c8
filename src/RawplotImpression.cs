/*
 * Tracks its definition once, as soon as one is found, then removes itself.
 */
using UnityEngine;

public class RawplotImpression : RawPlotBehaviour
{
    protected override void OnGotValidDefinition()
    {
        base.OnGotValidDefinition();
        Rawplot.Track(definition);
        Destroy(this);
    }
}
