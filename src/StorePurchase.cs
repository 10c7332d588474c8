/// <summary>
/// A purchase converted to and from JSON, exposing its product, raw receipt, validity and unique
/// hash.
/// </summary>
public interface StorePurchase : IJSONEntity, IJSONEncodable {
	bool isValid { get; }
	StoreProduct product { get; }
	string rawReceipt { get; }
	string GenerateUniqueHash();
	void SetReceiptValidationReponse(JSONWrapper json, bool forceSuccess);
}
