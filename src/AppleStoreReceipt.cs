/*
 * Holds one store receipt's fields and moves them to and from JSON. PopulateFromJSON reads each
 * field with JSONWrapper.Get, and ConvertToJSON writes them back under the same keys, so a receipt
 * survives a round trip unchanged.
 */
using UnityEngine;

public class AppleStoreReceipt : IJSONEntity, IJSONEncodable
{
	public int quantity;
	public string product_id;
	public string transaction_id;
	public string purchase_date;
	public string app_item_id;
	public string bid;
	public string bvrs;
	
	public void PopulateFromJSON(JSONWrapper json)
    {
		json.Get( "quantity", ref this.quantity );
		json.Get( "product_id", ref this.product_id );
		json.Get( "transaction_id", ref this.transaction_id );
		json.Get( "purchase_date", ref this.purchase_date );
		json.Get( "app_item_id", ref this.app_item_id );
		json.Get( "bid", ref this.bid );
		json.Get( "bvrs", ref this.bvrs );
    }
	
    /// <summary>
    /// Builds a fresh JSONWrapper on each call, so the output holds these seven keys and nothing
    /// else.
    /// </summary>
    public string ConvertToJSON()
    {
        JSONWrapper json = new JSONWrapper();
		json.Put( "quantity", this.quantity );
		json.Put( "product_id", this.product_id );
		json.Put( "transaction_id", this.transaction_id );
		json.Put( "purchase_date", this.purchase_date );
		json.Put( "app_item_id", this.app_item_id );
		json.Put( "bid", this.bid );
		json.Put( "bvrs", this.bvrs );
        return json.ToString();
    }
}
