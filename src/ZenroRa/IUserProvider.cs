/*
 * Supplies the object UserManager uses as its one local user.
 */
namespace ZenroRa {
	public interface IUserProvider {
		User CreateUser();
	}
}
