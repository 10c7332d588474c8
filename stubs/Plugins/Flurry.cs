// Stand-in for Prime31's Flurry plugin for Android (analytics session and interstitial ads): prints what the device would
// show and raises the events of a fetched, shown and closed ad.
using System;
using UnityEngine;

public enum FlurryAdPlacement
{
	FLURRY_AD_PLACEMENT_INTERSTITIAL
}

public static class FlurryAndroid
{
	static bool inSession;

	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds)
	{
		inSession = true;
	}

	public static void onEndSession()
	{
		inSession = false;
	}

	public static void setContinueSessionMillis(long milliseconds)
	{
	}

	public static void setUserID(string userId)
	{
	}

	public static void addUserCookie(string key, string value)
	{
	}

	// An ad space with a name gets an ad while a session runs.
	public static void fetchAdsForSpace(string adSpace, FlurryAdPlacement placement)
	{
		bool received = inSession && !string.IsNullOrEmpty(adSpace);
		FlurryAndroidManager.Raise(received ? FlurryAndroidManager.Event.SpaceDidReceiveAd : FlurryAndroidManager.Event.SpaceDidFailToReceiveAd, adSpace);
	}

	public static void displayAd(string adSpace, FlurryAdPlacement placement, long timeout)
	{
		if (!inSession || string.IsNullOrEmpty(adSpace))
		{
			FlurryAndroidManager.Raise(FlurryAndroidManager.Event.AdNotAvailableForSpace, adSpace);
			return;
		}
		Debug.Log("[ads] Flurry interstitial in space " + adSpace);
		FlurryAndroidManager.Raise(FlurryAndroidManager.Event.AdClosed, adSpace);
	}
}

public static class FlurryAndroidManager
{
	public static event Action<string> onAdClosedEvent;
	public static event Action<string> adAvailableForSpaceEvent;
	public static event Action<string> adNotAvailableForSpaceEvent;
	public static event Action<string> onRenderFailedEvent;
	public static event Action<string> spaceDidReceiveAdEvent;
	public static event Action<string> spaceDidFailToReceiveAdEvent;

	internal enum Event { AdClosed, AdNotAvailableForSpace, SpaceDidReceiveAd, SpaceDidFailToReceiveAd }

	internal static void Raise(Event kind, string adSpace)
	{
		Action<string> handler = kind == Event.AdClosed ? onAdClosedEvent
			: kind == Event.AdNotAvailableForSpace ? adNotAvailableForSpaceEvent
			: kind == Event.SpaceDidReceiveAd ? spaceDidReceiveAdEvent : spaceDidFailToReceiveAdEvent;
		if (handler != null) handler(adSpace);
	}
}
