/*
 * Text field edited through the keyboard or a touch-screen keyboard. Releasing on it starts
 * editing; while editing, Update applies typed characters and backspace, stops and submits on
 * Enter, stops and advances on Tab, then redraws with a blinking cursor and trims to maxLength.
 * Any press seen by the overlay camera, the pointer leaving the field, or the touch keyboard
 * finishing stops editing, and a value that fails Validate reverts to the placeholder captured
 * from the text mesh at start.
 */
using UnityEngine;
using ZenroRa;

public class DallenexUITextField : MonoBehaviour {

    public delegate void OnAdvance(DallenexUITextField targetField, int direction);
    public event OnAdvance advance;
    public delegate void OnSubmit();
    public event OnSubmit submit;

    public enum ValidationType {
        TEXT,
        PASSWORD,
        NUMERIC
    }

    public InputElement input;
    public tk2dTextMesh textMesh;
    private CameraInputHandler inputCamera;
    
    /// <summary>
    /// inputText holds the real value; defaultText is the placeholder, and inputText equal to it
    /// means nothing was entered.
    /// </summary>
    private string inputText = string.Empty;
    private string defaultText = string.Empty;
    private bool isEditing;

    public bool forceAlphaNumeric = false;

    public int minLength = 3;
    public int maxDisplayLength = 45;
    public int maxLength = 45;

    public ValidationType type = ValidationType.TEXT;

    private TouchScreenKeyboard keyboard;

    /// <summary>
    /// Takes the overlay's input handler, so the overlay must exist before this field wakes.
    /// </summary>
    void Awake() {
        inputCamera = DallenexOverlay.mainCamera;
    }

    void Start() {
        inputText = defaultText = textMesh.text;
    }

    void Reset() {
        input = GetComponent<InputElement>();
        textMesh = GetComponentInChildren<tk2dTextMesh>();
    }

    void Update() {
        if (keyboard != null && keyboard.done) {
            StopInput();
        }

        if (isEditing) {
            

            if (Input.GetKeyUp(KeyCode.Tab)) {
                StopInput();
                if (advance != null) {
                    // Shift+Tab moves back (-1) and plain Tab moves forward (1).
                    advance(this, (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift)) ? -1 : 1);
                }
                return;
            }

            string typingString = Input.inputString;

            foreach (char c in typingString) {
                if (c == "\b"[0]) {
                    if (inputText.Length != 0) {
                        inputText = inputText.Substring(0, inputText.Length - 1);
                    }
                }
                else if (c == "\n"[0] || c == "\r"[0]) {
                    StopInput();
                    if (submit != null) {
                        submit();
                    }
                    return;
                }
                else if (c == "\t"[0]) {
                    continue;
                }
                else {
                    
                    // In numeric fields non-digit characters are dropped one at a time, so typing
                    // "a1" adds only "1".
                    inputText += type == ValidationType.NUMERIC ? System.Text.RegularExpressions.Regex.Replace(c.ToString(), "[^0-9]", string.Empty) : c.ToString();
                }

            }

            // While a touch keyboard is open, its text replaces whatever was built from keystrokes
            // this frame.
            if (keyboard != null) {
                inputText = keyboard.text;
            }

            UpdateToInputText();
            // The cursor shows on even half-seconds: at Time.time 1.2 the value is 2 and it shows,
            // at 1.6 it is 3 and it hides.
            textMesh.text += ((int)(Time.time * 2)) % 2 == 0 ? "|" : string.Empty;

            Restrict();
        }
    }
    
    public string GetText() {
        return inputText;
    }

    void OnEnable() {
        input.inputAction += HandleInputInputAction;
        inputCamera.inputAction += HandleGlobalInputAction;
    }

    public void StartInput() {
        if (isEditing)
            return;
        isEditing = true;
        // The placeholder is cleared when editing starts, so typing does not append to it.
        if (inputText == defaultText)
            inputText = string.Empty;

        keyboard = TouchScreenKeyboard.Open(GetText(), type == ValidationType.NUMERIC ? TouchScreenKeyboardType.NumbersAndPunctuation : TouchScreenKeyboardType.Default);
    }

    //Update the textmesh with the input text
    //checks maxDisplayLength for truncation
    private void UpdateToInputText() {
        if (forceAlphaNumeric) {
            string pattern = @"[^0-9a-zA-Z ]";
            System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(pattern);
            inputText = rgx.Replace(inputText, string.Empty);
        }
        // Long text shows its tail: 50 characters with a limit of 45 display the last 45.
        if (inputText.Length > maxDisplayLength) {
            textMesh.text = inputText.Substring(inputText.Length - maxDisplayLength);
        }
        else {
            textMesh.text = inputText;
        }
        // Passwords show one star per character, up to maxDisplayLength.
        if (type == ValidationType.PASSWORD) {
            textMesh.text = string.Empty;
            for (int i = 0; i < inputText.Length && i < maxDisplayLength; i++) {
                textMesh.text += "*";
            }
        }
    }

    /// <summary>
    /// Cuts the value from the end down to maxLength and redraws; the text mesh is committed in
    /// either case.
    /// </summary>
    public void Restrict() {
        if (inputText.Length > maxLength) {
            inputText = inputText.Substring(0, maxLength);
            UpdateToInputText();
        }
        textMesh.Commit();
    }

    //Check if current input is restricted
    public bool Validate() {
        // With minLength 3, "ab" fails; a value longer than maxLength or equal to the placeholder
        // also fails.
        if (inputText.Length < minLength) {
            return false;
        }
        if (inputText.Length > maxLength) {
            return false;
        }
        if (inputText == defaultText) {
           return false;
        }

        return true;
    }

    private void StopInput() {
        if (isEditing == false)
            return;

        isEditing = false;

        UpdateToInputText();
        Restrict();


        if (!Validate()) {
            textMesh.text = inputText = defaultText;
            textMesh.Commit();
        }

        keyboard = null;
    }

    /// <summary>
    /// Any press stops editing; a press on this field then restarts it on release.
    /// </summary>
    private void HandleGlobalInputAction(InputElement element, InputElement.InputAction action, IInput input) {
        if (action == InputElement.InputAction.DOWN) {
            StopInput();
        }
    }

    private void HandleInputInputAction(InputElement element, InputElement.InputAction action, IInput input) {
        if (action == InputElement.InputAction.UP) {
            StartInput();
        }
        else if (action == InputElement.InputAction.OUT) {
            StopInput();
        }
    }

    void OnDisable() {
        input.inputAction -= HandleInputInputAction;
        inputCamera.inputAction -= HandleGlobalInputAction;
    }
}
