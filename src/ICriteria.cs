/// <summary>
/// A criterion filled from JSON, with a Call action and an IsMet check.
/// </summary>
public interface ICriteria : IJSONEntity {
	void Call();
	bool IsMet();
}
