/*
 * A single instance created lazily; the constructor is private, so the instance property is the
 * only way to get one.
 */
using UnityEngine;

public class PurchaseWithCoinsManager {		
	private static PurchaseWithCoinsManager _instance;
	private PurchaseWithCoinsManager() {}
     
	public static PurchaseWithCoinsManager instance
	{
		get 
		{
			if (_instance == null)
			{
				_instance = new PurchaseWithCoinsManager();
			}
			return _instance;
		}
	}
}
