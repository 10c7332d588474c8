// Stand-in for the Tapjoy Unity plugin (offer wall, ads, virtual currency): prints what the device would show and
// answers through SendMessage to the callback object, as the device plugin does. The balance is 0: no points are ever earned.
using UnityEngine;

public static class TapjoyPlugin
{
	const int points = 0;
	static string handler;
	static bool connected;

	public static void EnableLogging(bool enable)
	{
	}

	public static void SetCallbackHandler(string handlerName)
	{
		handler = handlerName;
	}

	public static void RequestTapjoyConnect(string appId, string secretKey)
	{
		connected = true;
		Answer("TapjoyConnectSuccess", string.Empty);
	}

	public static void SetUserID(string userId)
	{
	}

	public static void GetTapPoints()
	{
		if (connected) Answer("TapPointsLoaded", points.ToString());
		else Answer("TapPointsLoadedError", "Not connected");
	}

	public static int QueryTapPoints()
	{
		return points;
	}

	public static void SpendTapPoints(int amount)
	{
		if (connected && amount <= points) Answer("TapPointsSpent", points.ToString());
		else Answer("TapPointsSpendError", "Balance too low");
	}

	public static void ShowDefaultEarnedCurrencyAlert()
	{
		Show("earned currency alert");
	}

	public static void ShowOffers()
	{
		Show("offer wall");
	}

	public static void ShowFullScreenAd()
	{
		Show("full screen ad");
	}

	public static void ShowDailyRewardAd()
	{
		Show("daily reward ad");
	}

	public static void ShowDisplayAd()
	{
		Show("display ad");
	}

	public static void ActionComplete(string actionId)
	{
	}

	static void Show(string what)
	{
		if (connected) Debug.Log("[ads] Tapjoy " + what);
	}

	static void Answer(string method, string message)
	{
		if (!string.IsNullOrEmpty(handler)) UnitySendMessage.Send(handler, method, message);
	}
}
