/*
 * Wraps a Google Play purchase as its signed-data string plus signature, and parses the signed
 * data into a GoogleStoreSignedData when the order or product id is needed.
 * SetReceiptValidationReponse sets the private valid flag, and isValid combines that flag with a
 * parseable receipt; ConvertToJSON and PopulateFromJSON persist all three fields.
 */
using System;

public class GoogleStorePurchase : StorePurchase, IJSONEncodable, IJSONEntity {

	private bool valid = false;

	public string signedData;
	public string signature;

	public GoogleStorePurchase () : base () {
		
	}

	public GoogleStoreSignedData receipt {
		get {
			if (signedData == null) {
				return null;
			} else {
				var entity = new GoogleStoreSignedData();
				// The string is parsed again on each access, so every call returns a new object;
				// escaped quotes are first turned into plain quotes so the string reads as JSON.
				entity.PopulateFromJSON(new JSONWrapper(signedData.Replace("\\\"", "\"")));
				return entity;
			}
		}
	}
	
	public bool isValid {
		get { 
			return receipt != null && valid;
		}
	}

	public string GenerateUniqueHash () {
		return receipt.orderId;
	}

	public StoreProduct product {
        get { return StoreManager.instance.GetProduct(receipt.productId); }
	}

	public string rawReceipt {
		get {
			JSONWrapper json = new JSONWrapper();
			json.Put("signedData", signedData);
			json.Put("signature", signature);
			return json.ToString();
		}
	}

	public void SetReceiptValidationReponse (JSONWrapper json, bool forceSuccess) {
		valid = true;
        GoogleStorePurchase receiptPurchase = new GoogleStorePurchase();
        if (json.Get<GoogleStorePurchase>("result", ref receiptPurchase)) {
			// When forceSuccess is true the purchase is marked valid whatever the server's result
			// says.
			valid = forceSuccess || receiptPurchase.valid;
		} else {
			valid = forceSuccess || false;
		}
	}

	public string ConvertToJSON () {
		JSONWrapper json = new JSONWrapper();
		json.Put("signedData", signedData);
		json.Put("signature", signature);
		json.Put("valid", valid);
		return json.ToString();
	}

	public void PopulateFromJSON (JSONWrapper json) {
		json.Get("signedData", ref signedData);
		json.Get("signature", ref signature);
		json.Get("valid", ref valid);
	}

	public override string ToString () {
		return string.Format ("[GoogleStorePurchase: isValid={0}, product={1}]", isValid, product.id);
	}

}
