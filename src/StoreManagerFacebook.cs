/*
 * Runs one Facebook web purchase at a time. MakePurchase remembers the product and asks the page
 * to start payment. The page answers through JSCallBack, which turns the reply into a
 * FacebookStorePurchase, raises success or failure, and frees the slot.
 */
using UnityEngine;

public class StoreManagerFacebook : StoreManager
{
	private StoreProduct purchasing;
	
	public override bool MakePurchase( StoreProduct product )
	{
		if ( this.purchasing != null )
		{
			//Then we're busy!
			return false;
		}
		
		//Set this as the last purchase
		this.purchasing = product;
		
		data.Put( "product_id", product.id );
		Application.ExternalCall( "FacebookMakePurchase", data.ConvertToJSON() );
		
		return true;
	}
	
	/// <summary>
	/// Shared by all purchases and never cleared here, so keys set through SetOrderInfoParam carry
	/// over to later orders.
	/// </summary>
	private static JSONWrapper data = new JSONWrapper();
	public static void SetOrderInfoParam( string key, string keyValue )
	{
		data.Put( key, keyValue );
	}
	
	
	// Native -> Unity
	public void JSCallBack( string data )
	{
		if ( this.purchasing == null )
		{
			Application.ExternalCall( "LogUNITYCallBack", "No purchase pending" );
			return;
		}
		
		JSONWrapper json = new JSONWrapper( data );
		
		FacebookStorePurchase purchase = new FacebookStorePurchase();
		purchase.PopulateFromJSON( json );
		
		//Add the correct purchase id.
		purchase.product_id = this.purchasing.id;
		
		if ( !purchase.isValid )
		{
			RaisePurchaseFailedEvent( purchase, purchase.error_message );
		}
		else
		{
			RaisePurchaseSuccessEvent( purchase );
		}
		
		this.purchasing = null;
		
		// Here data is the callback's string parameter, which hides the static field, so the raw
		// reply is what gets logged.
		Application.ExternalCall( "LogUNITYCallBack", data + "<br/>" + purchase.ConvertToJSON() );
	}
}
