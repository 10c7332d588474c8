/*
 * Provides a coroutine that waits one frame and then makes sure the AlertPopup held by
 * WindowManager is active, printing its active state before and after.
 */
using System.Collections;
using UnityEngine;

public class WindowYieldScript : MonoBehaviour 
{
	static WindowYieldScript windowYieldScriptStatic;
	WindowYieldScript windowYieldScript;
	
	/// <summary>
	/// Records this component in both fields, so the static field points at the most recently woken
	/// instance.
	/// </summary>
	void Awake() 
	{
		windowYieldScript = this;
		windowYieldScriptStatic = this;
	}
	
	public static void StartStuff()
	{
	}

	public IEnumerator YieldThenEnablePopup() 
	{
	    // Returning null pauses the coroutine here and resumes the rest of the method on the next
	    // frame.
	    yield return null;
		
		print(WindowManager.defaultManager.getWindowOfType<AlertPopup>());
		if (WindowManager.defaultManager.getWindowOfType<AlertPopup>() != null)
		{
			print(WindowManager.defaultManager.getWindowOfType<AlertPopup>().gameObject.activeSelf);
		}
		
		if (WindowManager.defaultManager.getWindowOfType<AlertPopup>() != null)
		{
			if (WindowManager.defaultManager.getWindowOfType<AlertPopup>().gameObject.activeSelf == false)
			{
				WindowManager.defaultManager.getWindowOfType<AlertPopup>().gameObject.SetActive(true);
			}
		}
		
		if (WindowManager.defaultManager.getWindowOfType<AlertPopup>() != null)
		{
			print(WindowManager.defaultManager.getWindowOfType<AlertPopup>().gameObject.activeSelf);
		}
	}
}
