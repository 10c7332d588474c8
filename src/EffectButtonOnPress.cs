/*
 * Gives a button a press effect by listening to the InputElement on the same object. On a down or
 * move action it shrinks the target's x and y scale by scaleToShrinkTo. Any other action restores
 * the scale recorded at Start.
 */
using UnityEngine;

public class EffectButtonOnPress : MonoBehaviour 
{
	private InputElement inputElement;
	public GameObject goToEffect;
	private GameObject _goToEffect;
	public GameObject goToEffectGS
	{
		get{return _goToEffect;}
		set {_goToEffect = value;}
	}
	private Vector3 startingScale;
	
	
	public float scaleToShrinkTo = .9f;
	
	void Awake()
	{
		goToEffectGS = goToEffect;
		// Awake runs before OnEnable, so inputElement is set before OnEnable subscribes; without
		// an InputElement on this object the subscription would fail.
		inputElement = gameObject.GetComponent<InputElement>();
	}
	
	void OnEnable()
	{
		inputElement.inputAction += ButtonPress;
	}
	
	void OnDisable()
	{
		inputElement.inputAction -= ButtonPress;
	}
	
	void Start()
	{
		if(goToEffectGS != null)
		{
			startingScale = goToEffectGS.transform.localScale;
		}
		
		// The object named PrevTrackBtn uses this fixed resting scale instead of the one read from
		// its target.
		if(gameObject.name == "PrevTrackBtn")
		{
			startingScale = new Vector3(0.06410164f, 0.09090538f, 0.1f);
		}
	}
	
						  
	private void ButtonPress(InputElement element, InputElement.InputAction action, IInput input)
	{
		if((action == InputElement.InputAction.DOWN) || (action == InputElement.InputAction.MOVE))
		{
			ButtonStateChange(true);
		}
		else
		{
			ButtonStateChange(false);
		}
	}
	
	
	void ButtonStateChange(bool shrink)
	{
		
		if(goToEffectGS != null)
		{
			if(shrink)
			{
				// Example: a starting scale of (1, 1, 0.1) and a factor of 0.9 give a pressed
				// scale of (0.9, 0.9, 0.1); z is left unchanged.
				goToEffectGS.transform.localScale = new Vector3(startingScale.x * scaleToShrinkTo, startingScale.y * scaleToShrinkTo, startingScale.z);
			}
			else
			{
				goToEffectGS.transform.localScale = startingScale;
			}
		}
	}
	
	
}
