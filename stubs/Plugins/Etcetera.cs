// Stand-in for Prime31's Etcetera plugin for Android (native alert dialogs and web view): prints what the device would show.
// An alert's button is pressed only through the stand-in-only EtceteraAndroidManager.SimulateAlertButton (a test, or the player's `answer BUTTON`).
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton)
	{
		EtceteraAndroidManager.Open(title, message, new string[] { positiveButton });
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		EtceteraAndroidManager.Open(title, message, new string[] { positiveButton, negativeButton });
	}

	public static void showWebView(string url)
	{
		Debug.Log("[ads] web view: " + url);
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	static string[] openButtons;

	internal static void Open(string title, string message, string[] buttons)
	{
		openButtons = buttons;
		Debug.Log("[ads] alert \"" + title + "\": " + message + " [" + string.Join("] [", buttons) + "]");
	}

	// Stand-in only: presses the button of the open alert that carries this text, as a player would; false if there is none.
	public static bool SimulateAlertButton(string buttonText)
	{
		if (openButtons == null || Array.IndexOf(openButtons, buttonText) < 0) return false;
		openButtons = null;
		if (alertButtonClickedEvent != null) alertButtonClickedEvent(buttonText);
		return true;
	}
}
