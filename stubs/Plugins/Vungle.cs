// Stand-in for Prime31's Vungle plugin for Android (video ads): prints what the device would show and raises the start,
// view and end events of a video that nobody watches (0 seconds watched).
using System;
using UnityEngine;

public static class VungleAndroid
{
	const double videoLength = 15;
	static bool started;

	public static void init(string appId)
	{
		started = true;
	}

	public static void onPause()
	{
	}

	public static void onResume()
	{
	}

	public static bool isVideoAvailable()
	{
		return started;
	}

	public static void displayAdvert()
	{
		Play("Vungle video");
	}

	public static void displayIncentivizedAdvert(bool showCloseButton, string user)
	{
		Play("Vungle incentivized video for " + user);
	}

	static void Play(string what)
	{
		if (!started) return;
		Debug.Log("[ads] " + what);
		VungleAndroidManager.Raise(0, videoLength);
	}
}

public static class VungleAndroidManager
{
	public static event Action onVungleAdStartEvent;
	public static event Action onVungleAdEndEvent;
	public static event Action<double, double> onVungleViewEvent;

	internal static void Raise(double watched, double length)
	{
		if (onVungleAdStartEvent != null) onVungleAdStartEvent();
		if (onVungleViewEvent != null) onVungleViewEvent(watched, length);
		if (onVungleAdEndEvent != null) onVungleAdEndEvent();
	}
}
