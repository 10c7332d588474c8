/*
 * Base for components that act on a named tracking definition from game settings. With useJSON
 * set, Awake starts from an empty definition. The first Start and every settings update then look
 * up the entry matching name and call OnGotValidDefinition only when one is found. With useJSON
 * cleared, the hook fires every time and uses the Inspector definition.
 */
using UnityEngine;

public abstract class RawPlotBehaviour : MonoBehaviour
{
    public RawplotItem definition;
    [HideInInspector]
    public bool useJSON = true;
    [HideInInspector]
    public string name = string.Empty;

    private void Awake()
    {
        if (useJSON)
        {
            definition = new RawplotItem();
        }
    }

    private void Start()
    {
        OnSettingsUpdated();
    }

    protected virtual void OnEnable()
    {
        GameSettings.gameSettingsUpdated += OnSettingsUpdated;
    }

    protected virtual void OnDisable()
    {
        GameSettings.gameSettingsUpdated -= OnSettingsUpdated;
    }

    protected virtual void OnGotValidDefinition()
    {

    }

    private void OnSettingsUpdated()
    {
        if (!useJSON)
        {
            OnGotValidDefinition();
            return;
        }
        definition = new RawplotItem();
        if (GameSettings.instance.definition.GetRawplotItem(ref definition, name))
        {
            OnGotValidDefinition();
        }
    }
}
