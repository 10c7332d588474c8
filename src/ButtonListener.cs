/*
 * Forwards the boost and brake on-screen buttons to the InputReceiver and logs each press and
 * release through RecordButtonPresses. Handlers are attached in OnEnable and detached in
 * OnDisable, on both buttons and on the Timer's raceStarted event, so Timer.instance must exist
 * whenever this component is enabled or disabled. Boost input counts only while the timer reports
 * racing, but brake input is passed on at any time. When a race starts, a coroutine waits two
 * frames and records a boost press again if the boost button was already held.
 */
using System;
using System.Collections;
using UnityEngine;


public class ButtonListener : MonoBehaviour
{
    public InputElement boostBtn;
    public InputElement brakesBtn;

    public InputReceiver inputReceiver;
    public RecordButtonPresses recordButtonPresses;

    /// <summary>
    /// Set on boost DOWN and cleared on release, but only while racing. It is read two frames after
    /// race start to tell whether boost was held across the start.
    /// </summary>
    private bool boostIsDown = false;

    private void OnEnable()
    {
        boostBtn.inputAction += this.BoostBtn;
        brakesBtn.inputAction += this.BrakesBtn;
        Timer.instance.raceStarted += this.StartRecordingBoostInputUponRaceStart;
    }

    private void OnDisable()
    {
        boostBtn.inputAction -= this.BoostBtn;
        brakesBtn.inputAction -= this.BrakesBtn;
        Timer.instance.raceStarted -= this.StartRecordingBoostInputUponRaceStart;
    }

    private void BoostBtn(InputElement element, InputElement.InputAction action, IInput input)
    {
        Debug.LogError("pressed");
        // So that we do not get issues with focusing on other menus during the race
        if (Timer.instance.racing)
        {
            // DOWN turns boost on, and UP, OUT and CANCELLED all count as release, so sliding a
            // finger off the button stops boosting just as lifting it does. Both edges record the
            // same BOOST action.
            if (action == InputElement.InputAction.DOWN)
            {
                boostIsDown = true;
                inputReceiver.RocketBoostInputReceived(true);
                recordButtonPresses.RecordInput(RecordButtonPresses.Action.BOOST);
            }
            else if (action == InputElement.InputAction.UP || action == InputElement.InputAction.OUT ||
                     action == InputElement.InputAction.CANCELLED)
            {
                boostIsDown = false;
                inputReceiver.RocketBoostInputReceived(false);
                recordButtonPresses.RecordInput(RecordButtonPresses.Action.BOOST);
            }
        }
    }

    private void BrakesBtn(InputElement element, InputElement.InputAction action, IInput input)
    {
        // Same press and release mapping as boost, but with no racing check, so brake input
        // reaches the receiver before and after a race too.
        if (action == InputElement.InputAction.DOWN)
        {
            inputReceiver.AirBrakesInputReceived(true);
            recordButtonPresses.RecordInput(RecordButtonPresses.Action.BRAKES);
        }
        else if (action == InputElement.InputAction.UP || action == InputElement.InputAction.OUT ||
                 action == InputElement.InputAction.CANCELLED)
        {
            inputReceiver.AirBrakesInputReceived(false);
            recordButtonPresses.RecordInput(RecordButtonPresses.Action.BRAKES);
        }
    }

    private void StartRecordingBoostInputUponRaceStart()
    {
        Debug.LogError("aaa");
        StartCoroutine("x");
    }

    IEnumerator x()
    {
        // Two null yields wait two frames after raceStarted fires before boostIsDown is checked.
        yield return null;
        yield return null;

        Debug.LogWarning(("Recording button pressed down"));
        if (boostIsDown)
        {
            recordButtonPresses.RecordInput(RecordButtonPresses.Action.BOOST);
        }
    }
}
