/// <summary>
/// Anything that fills its own fields from a parsed JSONWrapper.
/// </summary>
public interface IJSONEntity {
	void PopulateFromJSON(JSONWrapper json);
}
