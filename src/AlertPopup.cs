/*
 * Shows a persistent alert and reports the released button's label to Alerts.CloseAlert before
 * hiding itself. The title, body and button labels come either from an AlertDefinition or from two
 * plain strings. Start hides the object. SetTexts or SetTextsStrings then fill the text meshes and
 * activate it, and activation runs OnEnable, which wires up the buttons. One button shows the
 * close button; more than one shows the yes/no pair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public class AlertPopup : CorePopupCreator
{
    public tk2dTextMesh titleText;
    public tk2dTextMesh bodyText;
    public tk2dTextMesh yesBtnText;
    public tk2dTextMesh noBtnText;
    public tk2dTextMesh closeBtnText;

    public GameObject yesNoButtons;
    public GameObject closeButton;
    public int testWidth = 420;
    public Transform singleBtnTextPos;
    public int charactersBeforeLineBreak;
    public InputElement yesBtn;
    public InputElement noBtn;
    public InputElement closeBtn;
    /// <summary>
    /// Only SetTexts sets this. SetTextsStrings leaves it unchanged, so its close button reports
    /// whichever definition was shown before, or null if none was.
    /// </summary>
    private AlertDefinition definition;

    /// <summary>
    /// Handlers are added on each activation and removed on each deactivation, so showing the popup
    /// repeatedly never stacks duplicate subscriptions.
    /// </summary>
    void OnEnable()
    {
        yesBtn.inputAction += YesBtn;
        noBtn.inputAction += NoBtn;
        closeBtn.inputAction += CloseBtn;
    }

    void OnDisable()
    {
        yesBtn.inputAction -= YesBtn;
        noBtn.inputAction -= NoBtn;
        closeBtn.inputAction -= CloseBtn;
    }

    protected override void Start()
    {
        base.Start();
        DontDestroyOnLoad(gameObject);
        // Deactivating here also runs OnDisable, so the popup starts hidden with no button
        // handlers attached.
        gameObject.SetActive(false);
    }

    public void SetTexts(AlertDefinition _definition)
    {
        definition = _definition;

        if (_definition.buttons.Count > 1)
        {
            Debug.LogWarning("Alert::: Button 2 text = " + _definition.buttons[1].text);
        }

        List<AlertButton> buttons = new List<AlertButton>();
        buttons = _definition.buttons;

        titleText.text = _definition.title.Wrap(20);
        titleText.Commit();

        bodyText.text = _definition.body.Wrap(20);
        bodyText.formatting = true;
        bodyText.wordWrapWidth = testWidth;
        bodyText.Commit();
        
        // One button shows only the close button. Two or more show the yes/no pair, and any
        // entries past index 1 are never read.
        yesNoButtons.SetActive(buttons.Count > 1);
        closeButton.SetActive(buttons.Count <= 1);

        // Index 0 is read unconditionally, so an empty button list throws here. The first button
        // always labels noBtnText, and CloseBtn reports that same text, so a single-button alert
        // closes with buttons[0].text.
        noBtnText.text = _definition.buttons[0].text;
        noBtnText.Commit();
        if (_definition.buttons.Count > 1)
        {
            yesBtnText.text = _definition.buttons[1].text;
            yesBtnText.Commit();
        }
        else
        {
            // With a single button the body text is moved to singleBtnTextPos.
            bodyText.transform.position = singleBtnTextPos.position;
        }


        gameObject.SetActive(true);
    }

    public void SetTextsStrings(string title, string body)
    {
        Debug.Log("@@@@@@@@ 1");
        titleText.text = title;
        titleText.Commit();

        bodyText.text = body;
        bodyText.Commit();
        
        yesNoButtons.SetActive(false);
        closeButton.SetActive(true);
        
        gameObject.SetActive(true);
        
        Debug.Log("@@@@@@@@ 2");
    }

    public override void OnClose()
    {
        base.OnClose();
        // Closing always sets the time scale back to 1.
        TimeJH.SetTimeScale(1);
    }

    void YesBtn(InputElement element, InputElement.InputAction action, IInput input)
    {
        // Only a release (UP) acts; every other input action on the button is ignored.
        if (action == InputElement.InputAction.UP)
        {
            print("YesBtn pressed");
            Alerts.CloseAlert(definition, yesBtnText.text);
            HidePopup();
        }
    }

    void NoBtn(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            print("NoBtn pressed");
            Alerts.CloseAlert(definition, noBtnText.text);
            HidePopup();
        }
    }
    void CloseBtn(InputElement element, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            print("CloseBtn pressed");
            Alerts.CloseAlert(definition, noBtnText.text);
            HidePopup();
        }
    }

    //Note: This function will only work if you are wrapping on characters.  If you are wrapping on words, it won't work.
    public static string AddLineBreaks(string str, int charactersBeforeLineBreak)
    {
        // Integer division sets the number of breaks, and each insert shifts later positions by
        // one, hence the + i. A 25-character string with a limit of 10 gets 2 breaks, at index 10
        // and then 21. A length of exactly 20 also gets 2, and the second becomes a trailing
        // newline. A limit of zero throws DivideByZeroException.
        int numberOfLineBreaksToAdd = str.Length/charactersBeforeLineBreak;
        print(numberOfLineBreaksToAdd);
        for (int i = 0; i < numberOfLineBreaksToAdd; i++)
        {
            str = str.Insert(charactersBeforeLineBreak*(i + 1) + i, "\n");
            print(str);
        }
        return str;
    }
    
}
