/*
 * Lets each command's result read the fields it needs from the reply.
 */
namespace ZenroRa {
	public interface IRequestResult {
		void ParseJSON(JSONWrapper json);
	}
}
