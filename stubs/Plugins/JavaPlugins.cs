// Stand-ins for the build's own Java plugins (com.renrorel.*), reached through UnityEngine.AndroidJavaClass by their Java
// class names: billing (Market, answers unpaid: every purchase fails), push registration (GCM) and device ids (Tracking).
// Their answers go back as UnitySendMessage does on a device: the named object's method gets a JSON string.
using System;
using UnityEngine;

// What UnitySendMessage does on a device: the active object of that name gets the message (shared by the plugin stand-ins).
internal static class UnitySendMessage
{
	public static void Send(string objectName, string method, string message)
	{
		GameObject target = GameObject.Find(objectName);
		if (target == null)
		{
			Debug.LogWarning("UnitySendMessage: no object " + objectName + " for " + method);
			return;
		}
		target.SendMessage(method, message);
	}
}

namespace com.renrorel.market
{
	// Google Play billing: billing is there, the inventory is empty, and no purchase is ever paid.
	public static class Market
	{
		const string Listener = "StoreManagerGoogle";

		public static void Init(string publicKey, string[] consumableIds, string[] nonconsumableIds, bool resetItems)
		{
			UnitySendMessage.Send(Listener, "ExternalOnBillingSupported", "{\"supported\":true}");
		}

		public static void GetInventory()
		{
			UnitySendMessage.Send(Listener, "ExternalOnInventoryResponse", "{\"purchases\":[],\"products\":[]}");
		}

		public static bool Purchase(string productId)
		{
			Debug.Log("[billing] purchase of " + productId + " not paid");
			UnitySendMessage.Send(Listener, "ExternalOnPurchaseFailed", "{\"error\":\"Purchase not paid: " + productId + "\"}");
			return true;
		}

		public static void Dispose()
		{
		}
	}
}

namespace com.renrorel.gcm
{
	// Push registration: answers with a device token of its own, the same for the whole run.
	public static class GCM
	{
		const string Listener = "GCMNotifications";
		static readonly string token = "gcm-" + Guid.NewGuid().ToString("N");
		static string senderId;

		public static void Init(string senderId)
		{
			GCM.senderId = senderId;
		}

		public static void Register()
		{
			if (senderId == null)
				UnitySendMessage.Send(Listener, "OnError", "{\"error\":\"not initialised\"}");
			else
				UnitySendMessage.Send(Listener, "OnRegistered", "{\"token\":\"" + token + "\"}");
		}
	}
}

namespace com.renrorel.tracking
{
	// Device identifiers and the install referrer, as a device without them reports.
	public static class Tracking
	{
		public static string GetIMEI()
		{
			return "000000000000000";
		}

		public static string GetMACAddress()
		{
			return "02:00:00:00:00:00";
		}

		public static string GetReferrer()
		{
			return "utm_source=google-play&utm_medium=organic";
		}
	}
}
