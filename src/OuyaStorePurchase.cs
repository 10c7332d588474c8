/*
 * A purchase record holding only a product id. It is always valid, has no receipt and no JSON
 * form, and uses the product id as its hash.
 */
using UnityEngine;

public class OuyaStorePurchase : StorePurchase
{
	public string product_id;
	
    public string GenerateUniqueHash()
    {
        return this.product_id;
    }

    public void SetReceiptValidationReponse(JSONWrapper json, bool forceSuccess) { }

	public string rawReceipt
	{
		get
		{
			return string.Empty;
		}
	}
	
	public bool isValid
	{
		get
		{
			return true;
		}
	}
	
	public StoreProduct product
	{
		get
		{
			return StoreManager.instance.GetProduct( this.product_id );
		}
	}
	
    public string ConvertToJSON()
    {
		return string.Empty;
    }
	
    public void PopulateFromJSON(JSONWrapper json)
    {

    }
	
	public override string ToString()
	{
		// product.id is read directly, so GetProduct must find this id.
		return string.Format("[OuyaStorePurchase: isValid={0}, product={1}]", isValid, product.id);
	}
}
