/*
 * Google Play billing through an Android plugin. Init hands the plugin the product ids. The plugin
 * then calls ExternalOnBillingSupported, which requests the inventory, and
 * ExternalOnInventoryResponse refreshes local products. Purchase results arrive through
 * ExternalOnPurchaseSuccess or ExternalOnPurchaseFailed. Successes pass a duplicate check and go
 * into a StoreValidation queue, which Update pumps every frame and which reports back through
 * HandleExternalValidation.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreManagerGoogle : StoreManager
{
	/// <summary>
	/// Stays false until the billing callback arrives, so CanMakePurchases reports false before
	/// then.
	/// </summary>
	private bool isBillingSupported;
	private AndroidJavaClass pluginClass;
	private List<GoogleStorePurchase> existingPurchases = new List<GoogleStorePurchase>();
	private readonly StoreValidation<GoogleStorePurchase> validation = new StoreValidation<GoogleStorePurchase>();
	
	public override void Init( List<StoreProduct> products )
	{
		base.Init( products );
		
		// Subscriptions are not supported in v2, we'll use Managed Items only.
		List<StoreProduct> consumables = products.FindAll( obj => obj.type == StoreProductType.CONSUMABLE );
		string[] consumableIds = new string[consumables.Count];
		// Sized to every product, so this array also ends up holding the consumable ids.
		string[] nonconsumableIds = new string[products.Count];
		
		
		for ( int j = 0; j < consumableIds.Length; j ++ )
		{
			consumableIds[j] = consumables[j].id;
		}
		
		for ( int j = 0; j < nonconsumableIds.Length; j ++ )
		{
			nonconsumableIds[j] = products[j].id;
		}
		
		if ( Application.platform == RuntimePlatform.Android )
		{
			pluginClass = new AndroidJavaClass( "com.renrorel.market.Market" );
			bool resetItems = false;
			pluginClass.CallStatic( "Init", GameSettings.instance.buildSettings.androidPublicKey, consumableIds, nonconsumableIds, resetItems );
		}
	}
	
	// Native -> Unity
	public void ExternalOnBillingSupported( string jsonString )
	{
		JSONWrapper data = new JSONWrapper( jsonString );
		
		// A reply without this key counts as supported.
		this.isBillingSupported = data.GetBool( "supported", true );
		
		if ( Application.platform == RuntimePlatform.Android )
		{
			this.pluginClass.CallStatic( "GetInventory" );
		}
	}
	
	// Native -> Unity
	public void ExternalOnInventoryResponse( string jsonString )
	{
		JSONWrapper data = new JSONWrapper( jsonString );
		
		this.existingPurchases.Clear();
		data.Get( "purchases", ref this.existingPurchases );
		
		List<StoreProduct> remoteProducts = new List<StoreProduct>();
		data.Get( "products", ref remoteProducts );
		
		remoteProducts.ForEach(
		delegate( StoreProduct newObj )
		{
			// Remote products with no matching local id are ignored. A match is updated by
			// round-tripping the remote product through JSON into the local object, so the local
			// instance keeps its identity.
			StoreProduct ourProduct = this.products.Find( obj => obj.id == newObj.id );
			
			if ( ourProduct != null )
			{
				ourProduct.PopulateFromJSON( (JSONWrapper)newObj.ConvertToJSON() );
			}
		});
		
		this.RaiseUpdateEvent();
	}
	
	// Native -> Unity
	public void ExternalOnPurchaseFailed( string jsonString )
	{
		JSONWrapper data = new JSONWrapper( jsonString );
		
		GoogleStorePurchase purchase = new GoogleStorePurchase();
		
		// When the reply has no readable purchase, listeners get null with the error text, or
		// "Unknown" if none is given.
		if ( !data.Get( "purchase", ref purchase ) )
		{
			purchase = null;
		}
		
		RaisePurchaseFailedEvent( purchase, data.GetString( "error", "Unknown" ) );
	}
	
	// Native -> Unity
	public void ExternalOnPurchaseSuccess( string jsonString )
	{
		JSONWrapper data = new JSONWrapper( jsonString );
		
		GoogleStorePurchase purchase = new GoogleStorePurchase();
		
		data.Get( "purchase", ref purchase );
		
		// With the duplicate flag on, a purchase the validation queue already holds fails as
		// "Local duplicate" and is not queued again.
		if ( useLocalDuplicateValidation && this.validation.Exists( purchase ) )
		{
			RaisePurchaseFailedEvent( purchase, "Local duplicate" );
		}
		else
		{
			this.validation.Add( purchase, useExternalReceiptValidation );
			
			// We also want to wait for verification.
			// In case we don't want external validation, raise the event now.
			if ( !useExternalReceiptValidation )
			{
				RaisePurchaseSuccessEvent( purchase );
			}
		}
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		this.validation.OnValidation += HandleExternalValidation;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		
		this.validation.OnValidation -= HandleExternalValidation;
	}
	
	private void HandleExternalValidation(GoogleStorePurchase purchase)
	{
		if (purchase.isValid)
		{
			this.RaisePurchaseSuccessEvent(purchase);
		}
		else
		{
			this.RaisePurchaseFailedEvent(purchase, "External validation failed");
		}
	}
	
	void Update()
	{
		// Pumps the queue each frame. Results come back through OnValidation, which is subscribed
		// in OnEnable.
		this.validation.Process();
	}
	
	protected override void HandleNewSession()
	{
		//Let's try to get a new inventory.
		if ( Application.platform == RuntimePlatform.Android )
		{
			this.pluginClass.CallStatic("GetInventory");
		}
	}
	
	public override bool CanMakePurchases()
	{
		return this.isBillingSupported;
	}
	
	public override bool MakePurchase( StoreProduct product )
	{
		if ( Application.platform == RuntimePlatform.Android )
		{
			return this.pluginClass.CallStatic<bool>( "Purchase", product.id );
		}
		
		// Off Android no purchase is started, yet true is returned.
		return true;
	}
	
	void OnApplicationQuit()
	{
		if ( Application.platform == RuntimePlatform.Android )
		{
			// Releases the plugin when the app quits.
			this.pluginClass.CallStatic( "Dispose" );
		}
	}
}
