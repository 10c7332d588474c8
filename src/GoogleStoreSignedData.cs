/// <summary>
/// Holds the purchase details Google Play signs for one order and reads and writes them as JSON
/// under keys that match the member names; GoogleStorePurchase builds it from its signedData string
/// and reads orderId and productId from it.
/// </summary>
public class GoogleStoreSignedData : IJSONEncodable, IJSONEntity {

	/// <summary>
	/// These are named values for purchaseState; nothing in this class checks the stored value
	/// against them.
	/// </summary>
	public const int STATE_PURCHASED = 0;
	public const int STATE_CANCELLED = 1;
	public const int STATE_REFUNDED = 2;
    public const int STATE_EXPIRED = 3;

	public string notificationId;
	public string orderId;
	public string packageName;
	public string productId;
	public long purchaseTime;
    //0 purchased  1 cancelled 2 refunded
	public int purchaseState;
	public string developerPayload;
	public string purchaseToken;

	public GoogleStoreSignedData () {

	}

	public void PopulateFromJSON (JSONWrapper json) {
		json.Get("notificationId", ref notificationId);
		json.Get("orderId", ref orderId);
		json.Get("packageName", ref packageName);
		json.Get("productId", ref productId);
        json.Get("purchaseTime", ref purchaseTime);
		json.Get("purchaseState", ref purchaseState);
		json.Get("developerPayload", ref developerPayload);
		json.Get("purchaseToken", ref purchaseToken);
	}

	/// <summary>
	/// Writes the same keys that PopulateFromJSON reads, so a value survives a round trip.
	/// </summary>
	public string ConvertToJSON () {
		JSONWrapper json = new JSONWrapper();
		json.Put("notificationId", notificationId);
		json.Put("orderId", orderId);
		json.Put("packageName", packageName);
		json.Put("productId", productId);
		json.Put("purchaseTime", purchaseTime);
		json.Put("purchaseState", purchaseState);
		json.Put("developerPayload", developerPayload);
		json.Put("purchaseToken", purchaseToken);
		return json.ToString();
	}

}
