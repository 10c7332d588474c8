public partial class JSONTTLData<T> {
	/// <summary>
	/// Passes T's default value and the time to live to the base constructor.
	/// </summary>
	public JSONTTLData(double ttlSeconds) : base(default(T), ttlSeconds) {}
}
