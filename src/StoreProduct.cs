/// <summary>
/// Describes one store product: its id and type plus the display strings a store fills in. It
/// converts to and from JSON, and the type is written as its enum name.
/// </summary>
public class StoreProduct : IJSONEncodable, IJSONEntity {

	public string id;
	public StoreProductType type;
	/// <summary>
	/// The display fields start empty rather than null.
	/// </summary>
	public string title = string.Empty;
    public string description = string.Empty;
    public string price = string.Empty;
	public string currencySymbol = string.Empty;
	public string currencyCode = string.Empty;
    public string formattedPrice = string.Empty;

	public StoreProduct () {

	}

	/// <summary>
	/// A product built from an id alone is CONSUMABLE.
	/// </summary>
	public StoreProduct(string id) : this(id, StoreProductType.CONSUMABLE){

	}

	public StoreProduct (string id, StoreProductType type) {
		this.id = id;
		this.type = type;
	}

	/// <summary>
	/// Reads the same keys that ConvertToJSON writes.
	/// </summary>
	public void PopulateFromJSON (JSONWrapper json) {
		json.Get("id", ref id);
		type = json.GetEnum<StoreProductType>("type", type);
		json.Get("title", ref title);
		json.Get("description", ref description);
		json.Get("price", ref price);
		json.Get("currencySymbol", ref currencySymbol);
		json.Get("currencyCode", ref currencyCode);
		json.Get("formattedPrice", ref formattedPrice);
	}

	public string ConvertToJSON () {
		JSONWrapper json = new JSONWrapper();
		json.Put("id", id);
		json.Put("type", type.ToString());
		json.Put("title", title);
		json.Put("description", description);
		json.Put("price", price);
		json.Put("currencySymbol", currencySymbol);
		json.Put("currencyCode", currencyCode);
		json.Put("formattedPrice", formattedPrice);
		return json.ToString();
	}

}
