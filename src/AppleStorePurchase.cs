/*
 * Holds one App Store purchase: its product and transaction identifiers, base64 receipt and
 * quantity, plus the receipt returned by validation. A validation response sets the validity flag,
 * and the fields round-trip through JSON text via ConvertToJSON and PopulateFromJSON. The product
 * is looked up by identifier from the store manager on each access.
 */
using UnityEngine;
using System.Security.Cryptography;

public class AppleStorePurchase : StorePurchase, IJSONEncodable
{
	public AppleStoreReceipt receipt;
	public string productIdentifier;
	public string transactionIdentifier;
	public string base64EncodedTransactionReceipt;
	public int quantity;

	public bool valid = false;

	public AppleStorePurchase()
	{

	}

	public AppleStorePurchase(string productIdentifier)
	{
		this.productIdentifier = productIdentifier;
	}

	public bool isValid
	{
		get
		{
			return valid;
		}
	}

	/// <summary>
	/// The transaction identifier doubles as the unique hash, so purchases sharing a transaction
	/// identifier hash alike.
	/// </summary>
	public string GenerateUniqueHash()
	{
		return transactionIdentifier;
	}

	public StoreProduct product
	{
		get
		{
			return StoreManager.instance.GetProduct(productIdentifier);
		}
	}

	public string rawReceipt
	{
		get
		{
			return base64EncodedTransactionReceipt;
		}
	}

	public void SetReceiptValidationReponse(JSONWrapper json, bool forceSuccess)
	{
		// Validity starts true and is cleared only when "result" cannot be read as a receipt and
		// forceSuccess is false.
		valid = true;

		// Apple store returned valid response.
		receipt = new AppleStoreReceipt();
		if (!json.Get<AppleStoreReceipt>("result", ref receipt))
		{
			// Mismatch
			receipt = null;
			valid = forceSuccess || false;
		}
	}

	// Convert to a json object
	public string ConvertToJSON()
	{
		JSONWrapper json = new JSONWrapper();

		json.Put("receipt", receipt);

		json.Put("productIdentifier", productIdentifier);

		json.Put("transactionIdentifier", transactionIdentifier);

		json.Put("base64EncodedTransactionReceipt", base64EncodedTransactionReceipt);

		json.Put("quantity", quantity);

		return json.ToString();
	}

	// Populates the entity from json object
	public void PopulateFromJSON(JSONWrapper json)
	{
		receipt = new AppleStoreReceipt();
		// If "receipt" fails to parse, the receipt is left null rather than a blank object.
		if (!json.Get<AppleStoreReceipt>("receipt", ref receipt))
		{
			receipt = null;
		}

		json.Get("productIdentifier", ref productIdentifier);

		json.Get("transactionIdentifier", ref transactionIdentifier);

		json.Get("base64EncodedTransactionReceipt", ref base64EncodedTransactionReceipt);

		json.Get("quantity", ref quantity);
	}

	public override string ToString()
	{
		return string.Format("[AppleStorePurchase: isValid={0}, product={1}]", isValid, product.id);
	}

}
