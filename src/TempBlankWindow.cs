/*
 * An empty window that only persists itself across scene loads.
 */
using UnityEngine;

public class TempBlankWindow : Window
{
    protected override void Start()
    {
        base.Start();

        DontDestroyOnLoad(gameObject);
    }
}
