/*
 * Represents one purchase result from the Facebook web payment callback. It is filled from the
 * returned JSON, judged valid by its status fields, and matched to the StoreManager catalogue
 * through product_id.
 */
using UnityEngine;

public class FacebookStorePurchase : StorePurchase
{
	public string product_id;
	public string order_id;
	public string status;
	public string error_code;
	public string error_message;

    /// <summary>
    /// The order id is the hash, so two results share a hash only when they share an order.
    /// </summary>
    public string GenerateUniqueHash()
    {
        return this.order_id;
    }

    public void SetReceiptValidationReponse(JSONWrapper json, bool forceSuccess) { }

	public StoreProduct product
	{
		get
		{
			return StoreManager.instance.GetProduct( this.product_id );
		}
	}
	
	public string rawReceipt
	{
		get
		{
			return string.Empty;
		}
	}
	
	/// <summary>
	/// All three must hold: error_code exactly null, status exactly "settled" and a non-empty
	/// order_id. A reply with status "initiated", or with an empty error_code string, counts as
	/// invalid.
	/// </summary>
	public bool isValid
	{
		get
		{
			//If the request succeeded and we got an order id back
			return this.error_code == null && this.status == "settled" && !string.IsNullOrEmpty( this.order_id );
		}
	}
	
    public void PopulateFromJSON(JSONWrapper json)
    {
		json.Get( "order_id", ref this.order_id );
		json.Get( "product_id", ref this.product_id );
		json.Get( "status", ref this.status );
		json.Get( "error_code", ref this.error_code );
		json.Get( "error_message", ref this.error_message );
    }
	
    public string ConvertToJSON()
    {
        JSONWrapper json = new JSONWrapper();
		json.Put( "order_id", this.order_id );
		json.Put( "product_id", this.product_id );
		json.Put( "status", this.status );
		json.Put( "error_code", this.error_code );
		json.Put( "error_message", this.error_message );
		return json.ToString();
    }
}
