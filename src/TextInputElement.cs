using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;


[RequireComponent (typeof (InputElement))]
public class TextInputElement : MonoBehaviour
{
	public enum ValidationType
	{
		TEXT,
		PASSWORD,
		NUMERIC,
		EMAIL
	}
	
	#region properties
	private bool isEditing;
	
	/// <summary>
	/// The actual entered text.
	/// </summary>
	public string inputText = string.Empty;
	
	public bool multiLine = false;
	public bool forceAlphaNumeric = false;
	public bool resetOnStart = false;
	public ValidationType type = ValidationType.TEXT;
	
	/// <summary>
	/// The default prompt text.
	/// </summary>
	private string defaultText = string.Empty;
	
	public int minLength = 3;
	public int maxLength = 45;
	
	public int maxDisplayLength = 10000;
	public int maxDisplayPerLine = 10000;
	
	public List<string> invalidCharacters = new List<string>();
	
	private CameraInputHandler _cameraInput;
	
	private TouchScreenKeyboard keyboard;
	
	/// <summary>
	/// The actual input element.
	/// </summary>
	public InputElement input
	{
		get
		{
			return GetComponent<InputElement>();
		}
	}

	CameraInputHandler cameraInput
	{
		set
		{
			if (_cameraInput != null)
			{
				_cameraInput.inputAction -= HandleGlobalInputAction;
			}
			_cameraInput = value;
			if (_cameraInput != null)
			{
				_cameraInput.inputAction += HandleGlobalInputAction;
			}
		}
	}
	#endregion
	#region functions
	private void Update()
	{
		if (this.keyboard != null && this.keyboard.done)
		{
			StopInput();
		}
		
		if (this.isEditing)
		{
			
			
			if (Input.GetKeyUp (KeyCode.Tab))
			{
			    StopInput ();
				return;
			}
			
			// Process keyboard input ourselves.
			foreach (char c in Input.inputString)
			{
				if (c == "\b"[0])
				{
					// Backspace
					if (this.inputText.Length != 0)
					{
						this.inputText = this.inputText.Substring (0, this.inputText.Length - 1);
					}
				}
				else if (c == "\n"[0] || c == "\r"[0])
				{
					// Enter/Return
					StopInput();
				}
				else if (c == "\t"[0])
				{
					continue;
				}
				else
				{
					// All other keys
					this.inputText += (this.type == ValidationType.NUMERIC ? new Regex("[^0-9]").Replace(c.ToString(), string.Empty) : c.ToString());
				}
			}
			
			if (this.keyboard != null)
			{
				this.inputText = this.keyboard.text;
				
			}
			
			Restrict ();
		}
	}
	
	private void HandleGlobalInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if ( action == InputElement.InputAction.DOWN )
		{
			StopInput();
		}
	}
	
	/// <summary>
	/// States if this TextInput is actively being typed in.
	/// </summary>
	/// <returns>
	/// True if this TextInput is actively receiving typing input.
	/// </returns>
	public bool IsEditing()
	{
		return this.isEditing;
	}

	/// <summary>
	/// Gets the text.
	/// </summary>
	/// <returns>
	/// The text in the TextInput.
	/// </returns>
	public string GetText()
	{
		return this.inputText;
	}
	
	/// <summary>
	/// Sets the text.
	/// </summary>
	/// <param name='newText'>
	/// New text.
	/// </param>
	public void SetText( string newText, bool isDefault )
	{
		this.inputText = newText;
		if ( isDefault )
		{
			this.defaultText = newText;
		}
		Restrict();
	}
	
	public void SetText( string newText )
	{
		SetText ( newText, false );
	}
	
	/// <summary>
	/// Gets the displayed text.
	/// </summary>
	/// <returns>
	/// Will display as asterisks in <see cref="PASSWORD"/> mode,
	/// cut off at <see cref="maxDisplayLength"/>, and wrapped
	/// if <see cref="multiLine"/> is true.
	/// </returns>
	public string GetDisplayText()
	{
		string output = this.inputText;
		
		if ( this.type == ValidationType.PASSWORD && this.inputText != this.defaultText )
		{
			output = string.Empty;
			for ( int i = 0; i < this.inputText.Length; i++ )
			{
				output += "*";
			}
		}
		
		if ( output.Length > this.maxDisplayLength )
		{
			output = output.Substring( output.Length - maxDisplayLength );
		}
		
		if ( this.multiLine )
		{
			output = output.Wrap( maxDisplayPerLine );
		}
		
		return output;
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		this.input.removeOnOut = false;
		this.input.inputAction += HandleInputInputAction;
	}
	
	/// <summary>
	/// Starts the input.
	/// </summary>
	public void StartInput()
	{
		if (this.isEditing)
		{
			return;
		}
		
		this.isEditing = true;
		
		if (this.inputText == this.defaultText || this.resetOnStart )
		{
			this.inputText = string.Empty;
			RaiseUpdateEvent();
		}
		
		this.keyboard = TouchScreenKeyboard.Open( this.GetText(), ( this.type == ValidationType.NUMERIC ) ? TouchScreenKeyboardType.NumberPad : TouchScreenKeyboardType.Default );
	}
	
	/// <summary>
	/// Raises the update event.
	/// </summary>
	private void RaiseUpdateEvent()
	{
		if ( OnUpdate != null )
		{
			OnUpdate();
		}
	}
	
	/// <summary>
	/// Restrict the current input to follow this designated rules of this
	/// text input.
	/// </summary>
	private void Restrict()
	{
		if ( this.forceAlphaNumeric )
		{
			string expression = "[^0-9a-zA-Z ]";
			
			Regex regex = new Regex(expression);
			
			this.inputText = regex.Replace(this.inputText, string.Empty);
		}
		
		foreach ( string invalid in this.invalidCharacters )
		{
			this.inputText = this.inputText.Replace( invalid, string.Empty );
		}
		
		if ( this.inputText.Length > this.maxLength )
		{
			this.inputText = this.inputText.Substring(0, this.maxLength);
		}

		RaiseUpdateEvent();
	}
	
	// Delegate for the OnUpdate Event
	public event Action OnUpdate;
	
	// Delegate for the OnValidationFail event
	public event Action OnValidateFail;
	
	/// <summary>
	/// Raises the validate fail event.
	/// </summary>
	private void RaiseValidateFailEvent()
	{
		if ( OnValidateFail != null )
		{
			OnValidateFail();
		}
	}
	
	/// <summary>
	///	Validates the current inputted text.
	/// On failure will raise the OnValidationFail event.
	/// </summary>
	public bool Validate()
	{
		if ( this.type == ValidationType.EMAIL )
		{
			string expression = @"^(?!\.)(""([^""\r\\]|\\[""\r\\])*""|([-a-z0-9!#$%&'*+/=?^_`{|}~]|(?<!\.)\.)*)(?<!\.)@[a-z0-9][\w\.-]*[a-z0-9]\.[a-z][a-z\.]*[a-z]$";
			
			if (!Regex.IsMatch(this.inputText, expression, RegexOptions.IgnoreCase))
			{
				RaiseValidateFailEvent();
				return false;
			}
		}
		
		if (this.inputText.Length < this.minLength)
		{
			RaiseValidateFailEvent();
			return false;
		}
		
		if (this.inputText.Length > this.maxLength)
		{
			RaiseValidateFailEvent();
			return false;
		}
		
		if (this.inputText == defaultText)
		{
			RaiseValidateFailEvent();
			return false;
		}
		
		return true;
	}
	
	public void StopInput()
	{
		if ( !this.isEditing )
		{
			return;
		}
		
		this.isEditing = false;
		
		// Run a restrtict one more time before cutting off input
		Restrict();
		
		if (string.IsNullOrEmpty(this.inputText))
		{
			this.inputText = this.defaultText;
		}
		
		RaiseUpdateEvent();
		this.keyboard = null;
	}
	
	void HandleInputInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		this.cameraInput = input.GetInputCamera();
		if (action == InputElement.InputAction.UP && input.IsConsideredClick())
		{
			// Determined as a click.
			StartInput();
		}
		else if (action == InputElement.InputAction.OUT)
		{
			// User slid off the text field, we'll stop typing
			StopInput();
		}
	}
	void OnDisable()
	{
		this.cameraInput = null;
		this.input.inputAction -= HandleInputInputAction;
	}
	#endregion
}
