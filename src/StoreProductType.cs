/// <summary>
/// A store product is CONSUMABLE or NON_CONSUMABLE; CONSUMABLE is the default.
/// </summary>
public enum StoreProductType {
	CONSUMABLE,
	NON_CONSUMABLE
}
