/*
 * Groups text fields so Tab and Shift+Tab move focus between them, and any field's submit raises
 * the form's submit. The advance handler only records the target field; LateUpdate starts input on
 * it after the frame's Updates, once the field that raised the advance has stopped editing.
 */
using UnityEngine;
using ZenroRa;

public class DallenexUIForm : MonoBehaviour {
    public DallenexUITextField[] fields;
    private DallenexUITextField triggerField;

    public delegate void OnSubmit();
    public event OnSubmit submit;
	
    private void OnEnable() {
        foreach (DallenexUITextField field in fields) {
            field.advance += HandleTextFieldAdvance;
            field.submit += HandleTextFieldSubmit;
        }
    }

    private void OnDisable() {
        foreach (DallenexUITextField field in fields) {
            field.advance -= HandleTextFieldAdvance;
            field.submit -= HandleTextFieldSubmit;
        }
    }

    /// <summary>
    /// Wraps at both ends: with three fields, Tab from the last picks the first, and Shift+Tab from
    /// the first picks the last. Any other direction selects nothing.
    /// </summary>
    private void HandleTextFieldAdvance(DallenexUITextField targetField, int direction) {
        int length = fields.Length;
        for (int i = 0; i < length; i++) {
            if (fields[i] == targetField) {
                if (direction == 1) {
                    if (i == length - 1) {
                        triggerField = fields[0];
                    }
                    else {
                        triggerField = fields[i + 1];
                    }


                }
                else if (direction == -1) {
                    if (i == 0) {
                        triggerField = fields[length - 1];
                    }
                    else {
                        triggerField = fields[i - 1];
                    }
                }
                break;
            }
        }
    }

    private void HandleTextFieldSubmit() {
        if (submit != null) {
            submit();
        }
    }

    /// <summary>
    /// The target is cleared after one use so input starts only once.
    /// </summary>
    void LateUpdate() {
        if (triggerField != null) {
            triggerField.StartInput();
            triggerField = null;
        }
    }
}
