// Stand-in for Prime31's Chartboost plugin for Android (interstitial and more-apps ads): prints what the device would
// show and raises the events of a shown and dismissed ad.
using System;
using UnityEngine;

public static class ChartBoostAndroid
{
	static bool started;

	public static void init(string appId, string appSignature, bool startSession)
	{
		started = true;
	}

	public static void cacheMoreApps()
	{
	}

	public static void cacheInterstitial(string location)
	{
	}

	public static void showMoreApps()
	{
		if (!started) return;
		Debug.Log("[ads] Chartboost more apps page");
		ChartBoostAndroidManager.Raise(ChartBoostAndroidManager.Event.FinishMoreApps, "dismiss");
	}

	public static void showInterstitial(string location)
	{
		if (!started) return;
		Debug.Log("[ads] Chartboost interstitial at " + location);
		// Both events fire at once, inside this call; in Prime31's plugin they arrive later from
		// the device, after the ad shows and closes.
		ChartBoostAndroidManager.Raise(ChartBoostAndroidManager.Event.ShowInterstitial, location);
		ChartBoostAndroidManager.Raise(ChartBoostAndroidManager.Event.FinishInterstitial, "dismiss");
	}
}

public static class ChartBoostAndroidManager
{
	public static event Action<string> didFinishMoreAppsEvent;
	public static event Action<string> didFinishInterstitialEvent;
	public static event Action<string> didShowInterstitialEvent;

	internal enum Event { FinishMoreApps, FinishInterstitial, ShowInterstitial }

	internal static void Raise(Event kind, string value)
	{
		Action<string> handler = kind == Event.FinishMoreApps ? didFinishMoreAppsEvent
			: kind == Event.FinishInterstitial ? didFinishInterstitialEvent : didShowInterstitialEvent;
		if (handler != null) handler(value);
	}
}
