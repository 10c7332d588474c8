/*
 * Tracks its definition the first time the attached input element reports a touch release, then
 * destroys this component. Later taps are therefore not tracked, and its handler is removed
 * through OnDisable.
 */
using UnityEngine;

[RequireComponent(typeof(InputElement))]
public class RawplotButton : RawPlotBehaviour
{
    InputElement input;

    void Awake()
    {
        input = GetComponent<InputElement>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        input.inputAction += HandleInputAction;
    }

    void HandleInputAction (InputElement element, InputElement.InputAction action, IInput input)
    {
        if(action == InputElement.InputAction.TOUCH_UP){
            Rawplot.Track(definition);
            Destroy(this);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        input.inputAction -= HandleInputAction;
    }
}
