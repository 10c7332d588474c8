/// <summary>
/// Anything that can write itself out as a JSON string.
/// </summary>
public interface IJSONEncodable {
	string ConvertToJSON();
}
