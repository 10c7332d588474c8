/*
 * Hooks store events while enabled. Product updates refresh the shop labels through IapGuiSetup. A
 * successful purchase is tracked, credited with the matching coin bundle, and posted with its
 * receipt to a purchase tracking server. Purchase failures and restore results are only logged.
 */
using UnityEngine;


public class IapEventListener : MonoBehaviour {
	
	public IapGuiSetup iapGuiSetup;
	
	

	void OnEnable()
	{
		// iapGuiSetup must be assigned before this runs; each handler is removed again in
		// OnDisable, so repeated enables do not stack subscriptions.
		StoreManager.OnProductsUpdated += iapGuiSetup.SetIapValuesInGui;
		StoreManager.OnPurchaseFailed += HandlePurchaseFailed;
		StoreManager.OnPurchaseSuccess += HandlePurchaseSuccess;
		StoreManager.OnRestorePurchasesFailed += HandleRestorePurchasesFailed;
		StoreManager.OnRestorePurchasesSuccess += HandleRestorePurchasesSuccess;
	}
	
	void OnDisable()
	{
		StoreManager.OnProductsUpdated -= iapGuiSetup.SetIapValuesInGui;
		StoreManager.OnPurchaseFailed -= HandlePurchaseFailed;
		StoreManager.OnPurchaseSuccess -= HandlePurchaseSuccess;
		StoreManager.OnRestorePurchasesFailed -= HandleRestorePurchasesFailed;
		StoreManager.OnRestorePurchasesSuccess -= HandleRestorePurchasesSuccess;
	}
	


	
	void HandlePurchaseFailed (StorePurchase sp, string errorReason)
	{
		Debug.LogWarning("HandlePurchaseFailed    " + sp + "    " + errorReason);

	}

	void HandlePurchaseSuccess (StorePurchase sp)
	{
		Debug.LogWarning("HandlePurchaseSuccess    " + sp.product.id);
		// Tracks the purchased product id together with the count of AI opponents beaten so far.
		Tracking.TrackThisWithStringInt("Purchase", sp.product.id, AiProgress.currentAiBeaten);
		
		// The product id is checked against all four bundles; an id matching none of them grants
		// no coins. Each reward is cast to int before being added.
		if(sp.product.id == IapManager.instance.coinsSpSmall.id)
		{
			CoinsManager.instance.AddExpendables((int)IapManager.instance.coinsRewardSmall);
		}
		if(sp.product.id == IapManager.instance.coinsSpMedium.id)
		{
			CoinsManager.instance.AddExpendables((int)IapManager.instance.coinsRewardMedium);
		}
		if(sp.product.id == IapManager.instance.coinsSpBig.id)
		{
			CoinsManager.instance.AddExpendables((int)IapManager.instance.coinsRewardBig);
		}
		if(sp.product.id == IapManager.instance.coinsSpMassive.id)
		{
			CoinsManager.instance.AddExpendables((int)IapManager.instance.coinsRewardMassive);
		}
		



		// The raw receipt and product id are sent as form fields, and the empty callback ignores
		// the reply.
		var www = new AuthWWW(
			"http://www.purchasetracking.example/trackpurchase/",
			GameSettings.instance.buildSettings.projectKey
		);
		
		
		www.form.Add("receipt", sp.rawReceipt);
		www.form.Add("purchase", sp.product.id);
		
		www.Send((obj)=>{

		});
	}

	void HandleRestorePurchasesFailed ()
	{
		Debug.LogWarning("HandleRestorePurchasesFailed");
	}

	void HandleRestorePurchasesSuccess ()
	{
		Debug.LogWarning("HandleRestorePurchasesSuccess");
	}
}
